/*
 * Describes a fixed character attribute with a name, a value and a maximum. Comparison and
 * normalising can be inverted, and an injected displayer formats the value. The parser builds the
 * height and reach entries from constant physics data with fixed maxima.
 */
using System;
using System.Collections.Generic;
using Maestro.Metagame;
using BRIBEVEL.Modules;
using UnityEngine;

public class CharacterFixedAttributeData
{
	public string Name;
	public float Value;
	public float MaxValue;
	
	private bool _complementary;
	private IAttributeDisplayer _displayer;

	public CharacterFixedAttributeData(IAttributeDisplayer displayer, string name , float value , float maxValue , bool complementary)
	{
		Name = name;
		Value = value;
		MaxValue = maxValue;
		_complementary = complementary;
		_displayer = displayer;
	}

	/// <summary>
	/// For complementary attributes a lower value counts as greater, so 1.2 beats 1.5.
	/// </summary>
	public bool GreaterThan ( CharacterFixedAttributeData other )
	{
		if ( !_complementary )
			return Value > other.Value;
		return other.Value > Value;
	}

	public bool GreaterOrEqualThan ( CharacterFixedAttributeData other )
	{
		if ( !_complementary )
			return Value >= other.Value;
		return other.Value >= Value;
	}
	
	/// <summary>
	/// Value divided by MaxValue, inverted when complementary: a height of 1.84 with a maximum of
	/// 2.3 gives 0.8, or 0.2 inverted. A zero MaxValue yields infinity or NaN, not an exception.
	/// </summary>
	public float NormalizedValue ( )
	{
		var normalizedValue = Value / MaxValue;
		if ( !_complementary )
			return normalizedValue;
		return 1f - normalizedValue;
	}

	public string GetDisplayValue()
	{
		return _displayer.GetDisplayFormatted(Value);
	}
}

public class CharacterFixedAttributeDataParser
{
	public List<CharacterFixedAttributeData> Parse(PhysicsItemInfo physics, ConstantPhysicsItemInfo constantPhysics)
	{
		return new List<CharacterFixedAttributeData>
		{
			new CharacterFixedAttributeData(new DistanceDisplayFormatter(), LocalizationManager.Instance.GetLocalizedString("attribute_height_label").ToUpper(), constantPhysics.Height, 2.3f, false),
			new CharacterFixedAttributeData(new DistanceDisplayFormatter(), LocalizationManager.Instance.GetLocalizedString("attribute_reach_label").ToUpper(), constantPhysics.Reach , 1.5f, false),
		};
	}
}
