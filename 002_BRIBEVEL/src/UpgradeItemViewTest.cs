/*
 * Test harness for UpgradeItemView on the same object. Start sets up a level 2 card needing 50
 * cards, with four integer attributes, a null sprite and a logging dismiss callback, and then
 * starts the animation. Holding Space cleans up and replays the same setup. Holding Backspace
 * jumps to the final state. Both keys use GetKey, so they repeat on every frame the key is held.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class UpgradeItemViewTest : MonoBehaviour
{

    void Start()
    {
        UpgradeItemView view = GetComponent<UpgradeItemView>();

        IList<UpgradeAttributeData> attributeData = new List<UpgradeAttributeData>
        {
            new UpgradeAttributeData(new IntegerDisplayFormatter(), "Stamina"      ,15.0f, 20.0f, 50.0f),
            new UpgradeAttributeData(new IntegerDisplayFormatter(), "Speed"        ,12.0f, 15.0f, 50.0f),
            new UpgradeAttributeData(new IntegerDisplayFormatter(), "Power"        ,30.0f, 37.0f, 100.0f),
            new UpgradeAttributeData(new IntegerDisplayFormatter(), "Coolness"     ,90.0f, 100.0f,100.0f)
        };

        // These arguments make the counter drain from 50/50 to 0/50 and the level go from 2 to 3.
        view.Setup("Serena", null, ItemRarity.COMMON, 2, 50, "Character", attributeData);
        view.SetDismissCallback(() => { Logger.Log("Dismiss"); });
        view.StartAnimation();
    }

    /// <summary>
    /// Rebuilds the same data as Start because Cleanup clears the view's data list.
    /// </summary>
    private void RunAnimation()
    {
        UpgradeItemView view = GetComponent<UpgradeItemView>();

        IList<UpgradeAttributeData> attributeData = new List<UpgradeAttributeData>
        {
            new UpgradeAttributeData(new IntegerDisplayFormatter(), "Stamina"      ,15.0f, 20.0f, 50.0f),
            new UpgradeAttributeData(new IntegerDisplayFormatter(), "Speed"        ,12.0f, 15.0f, 50.0f),
            new UpgradeAttributeData(new IntegerDisplayFormatter(), "Power"        ,30.0f, 37.0f, 100.0f),
            new UpgradeAttributeData(new IntegerDisplayFormatter(), "Coolness"     ,90.0f, 100.0f,100.0f)
        };

        view.Setup("Serena", null, ItemRarity.COMMON, 2, 50, "Character", attributeData);
        view.SetDismissCallback(() => { Logger.Log("Dismiss"); });
        view.StartAnimation();
    }

    void Update()
    {
        if(Input.GetKey(KeyCode.Space))
        {
            UpgradeItemView view = GetComponent<UpgradeItemView>();
            // Cleanup runs first so the old rows are destroyed before Setup creates new ones.
            view.Cleanup();
            RunAnimation();
        }

        if(Input.GetKey(KeyCode.Backspace))
        {
            UpgradeItemView view = GetComponent<UpgradeItemView>();
            view.ForceAnimationEnd();
        }
    }
}
