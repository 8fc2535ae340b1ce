/*
 * Builds a list of language cells and tracks which language is pending. Confirming through the
 * view's button passes that language to an external callback only when it differs from the
 * language given to Setup. Setup creates one cell per available language, selects the current one,
 * and stores a confirm action through SetChangeLanguageInternal. Each cell tap reselects the cells
 * and replaces that action. SetCallbacks wires the view's button to whatever action is stored when
 * it is clicked, so Setup must run before the first click.
 */
using System;
using System.Collections.Generic;
using UI;

public class LanguageSelectionViewController : ViewControllerImplementation<LanguageSelectionView>
{    
    /// <summary>
    /// Replaced on every selection and read only when the confirm button is clicked, so the latest
    /// tap wins.
    /// </summary>
    private Action _changeLanguageCallbackInternal;
    private Action<string> _changeLanguageCallbackExternal;

    private string _currentChosenLanguage;    

    public LanguageSelectionViewController(LanguageSelectionView viewPrefab) : base(viewPrefab) {}

    public override void Dismiss() {}

    public override void Present() {}

    public void Setup(string chosenLanguage, List<string> availableLanguages)
    {
        _currentChosenLanguage = chosenLanguage;

        // Every cell's tap closure captures this list, so tapping any cell deselects all of them,
        // including cells added later in this loop.
        List<LanguageOptionCell> cells = new List<LanguageOptionCell>(availableLanguages.Count);

        for (int i = 0; i < availableLanguages.Count; i++) 
        {
            LanguageOptionCell cell = _view.InstantiateCell();

            cells.Add(cell);

            // Copied into a loop-local so each closure keeps its own language instead of sharing
            // the index.
            string listedLanguage = availableLanguages[i];
            
            cell.SetCallback(delegate() {                                                 
                foreach (LanguageOptionCell c in cells) {
                    c.DeselectLanguage();
                }
                
                cell.SelectLanguage();
                SetChangeLanguageInternal(listedLanguage);
            });

            cell.SetData(listedLanguage);

            // chosenLanguage must not be null; if it matches no listed language, every cell starts
            // deselected.
            if (chosenLanguage.Equals(listedLanguage)) {
                cell.SelectLanguage();
            } else {
                cell.DeselectLanguage();   
            }
        }                

        // Starts with the current language, so the button begins in its cannot-change state until
        // a different cell is tapped.
        SetChangeLanguageInternal(chosenLanguage);
    }

    public void SetCallbacks(Action<string> changeLanguage, Action closeCallback)
    {
        _changeLanguageCallbackExternal = changeLanguage;
        _view.SetCallbacks(delegate() { _changeLanguageCallbackInternal(); }, closeCallback);
    }

    private void SetChangeLanguageInternal(string listedLanguage) {
        _changeLanguageCallbackInternal = delegate() {
                                                // Only apply a change if the new language is different
                                                if (!_currentChosenLanguage.Equals(listedLanguage)) {
                                                    _changeLanguageCallbackExternal(listedLanguage);
                                                }
                                            };
        
        // Example: current "en" and tapped "fr" gives the can-change state; tapping "en" again
        // returns to cannot-change, and the stored action then does nothing.
        if (_currentChosenLanguage.Equals(listedLanguage)) {
            _view.SetCannotChangeLanguageButton();
        } else {
            _view.SetCanChangeLanguageButton(); 
        }
    }
}
