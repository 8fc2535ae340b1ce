/// <summary>
/// Visual assets for an equipped character, racquet, grip, shoes and strings.
/// </summary>
public struct EquippedVisualItemAssets {
	public CharacterItemAsset Character;
	public RacquetItemAsset Racquet;
	public GripItemAsset Grip;
	public ShoesItemAsset Shoes;
	public StringsItemAsset Strings;
}
