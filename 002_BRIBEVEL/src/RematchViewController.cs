/*
 * Fills the matchmaking view for a rematch with the localized tour name, both player names, the
 * bet and one character sprite per player. Present only logs.
 */
using UI;
using UnityEngine;

public class RematchViewController : ViewControllerImplementation<MatchmakingView>
{
    private ItemConfigCollection _itemConfigs;
    private ItemAssetsFactory _itemAssets;

    public RematchViewController(ItemConfigCollection itemConfigs, ItemAssetsFactory itemAssets, MatchmakingView viewPrefab) 
        : base(viewPrefab)
    {
        _itemConfigs = itemConfigs;
        _itemAssets = itemAssets;
    }
    
    public override void Dismiss()
    {
    }

    public override void Present()
    {
        Logger.Log("RematchViewController::Present");
    }
    
    public void Setup(string tourName, int bet, PlayerMatchmakingProfile playerProfile, PlayerMatchmakingProfile opponentProfile)
    {
        // tourName is a localization key, not display text.
        cwb.SetupRematch(
            BRIBEVEL.Modules.LocalizationManager.Instance.GetLocalizedString(tourName), 
            playerProfile.Name,
            bet,
            GetCharacterSprite(playerProfile),
            opponentProfile.Name,
            GetCharacterSprite(opponentProfile)
        );
    }

    private Sprite GetCharacterSprite(PlayerMatchmakingProfile profile)
    {
        // Returns the sprite of the first equipped item, in EquippedItems order, whose config type
        // is CHARACTER. With no such item it returns null, and null is passed to the view.
        foreach (ServerItem item in profile.EquippedItems)
        {
            ItemConfig itemConfig = _itemConfigs.GetItemConfig(item.Id);
            if (itemConfig.MetagameInfo.Type == ItemType.CHARACTER)
            {
                return _itemAssets.GetCharacterSprite(itemConfig.Id);
            }
        }
        return null;
    }
}
