/*
 * Carries what a battle-log card shows: its sprite, level and rarity border colour. The controller
 * builds it with a null sprite and then assigns the sprite through SetSprite.
 */
using Maestro.Metagame;
using BRIBEVEL;
using UnityEngine;

public class BattleLogItemUsedInfo
{
	public Sprite cardImage;
	public int cardLevel;
	public Color rarityColor; 

	private BattleLogItemUsedInfo() { }
	
	public BattleLogItemUsedInfo(Sprite cardImage, int cardLevel, Color rarityColor)
	{
		this.cardImage = cardImage;
		this.cardLevel = cardLevel;
		this.rarityColor = rarityColor;
	}

	public void SetSprite(Sprite spr)
	{
		cardImage = spr;
	}
}
