using UnityEngine;

/// <summary>
/// Extensiones para el tipo de item presentado en la interfaz de metagame.
/// </summary>
public static class MetagameItemTypeExtension
{
    /// <summary>
    /// Devuelve la cadena con el tipo de item presentado en la interfaz de metagame.
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
	public static string GetString(this ItemType type)
    {
        switch (type)
        {
            case ItemType.CHARACTER:
				return "type_character_string";

            case ItemType.COACH:
				return "type_coach_string";

            case ItemType.GRIP:
				return "type_grip_string";

            case ItemType.SHOES:
				return "type_shoes_string";

            case ItemType.TRAINER:
				return "type_trainer_string";

            case ItemType.WORKOUT:
				return "type_workout_string";

            case ItemType.RACKET:
                // The key spells "racquet" although the enum value is RACKET.
                return "type_racquet_string";

            default:
                return "Undefined";
        }
    }
}
