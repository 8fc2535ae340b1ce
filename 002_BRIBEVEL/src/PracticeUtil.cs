/*
 * Maps a normalized stroke speed to a points multiplier of 1, 2 or 3, then turns that multiplier
 * into a label and a color, so GetPointsMultiplier's result is what the next two methods expect; a
 * separate method picks a semi-transparent color from a points total.
 */
using UnityEngine;

public static class PracticeUtil
{
	public static int GetPointsMultiplier(float normalizedStrokeSpeed)
	{
		// Bounds are inclusive: 0.5 gives 1, 0.6 gives 2, and anything above 0.75 gives 3.
		if (normalizedStrokeSpeed <= 0.5f)
			return 1;
		else if (normalizedStrokeSpeed <= 0.75f)
			return 2;
		else
			return 3;
	}

	public static string GetStrokeSpeedMessage(int multiplier)
	{
		if (multiplier == 1)
			return "Weak Shot";
		else if (multiplier == 2)
			return "Regular Shot";
		else
			return "Strong Shot";
	}

	public static Color GetMessageColor(int multiplier)
	{
		if (multiplier == 1)
			return Color.green;
		else if (multiplier == 2)
			return Color.yellow;
		else
			return new Color(1.0F, 79.0F / 255.0F, 0.0F);
	}

	public static Color GetColorWithPoints(int points)
	{
		Color colorWithPoints;
		if (points < 5)
			colorWithPoints = new Color(0.1725f, 0.443f, 0.619f, 0.7f);
		else if (points < 50)
			colorWithPoints = new Color(0.094f, 0.239f, 0.333f, 0.7f);
		else if (points < 60)
			colorWithPoints = new Color(0.094f, 0.239f, 0.333f, 0.7f);
		else if (points < 110)
			colorWithPoints = new Color(0.129f, 0.337f, 0.47f, 0.7f);
		else if (points < 160)
			colorWithPoints = new Color(0.1725f, 0.443f, 0.619f, 0.7f);
		else
			colorWithPoints = new Color(0.129f, 0.5686f, 0.8627f, 0.7f);
		return colorWithPoints;
	}

}
