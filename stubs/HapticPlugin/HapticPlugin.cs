// Stand-in for the native haptic feedback plugin (HapticPlugin): there is no device motor, so a
// pulse does nothing.
public static class HapticPlugin
{
    public enum HapticFeedbackKind
    {
        Medium
    }

    public static void TriggerFeedback(HapticFeedbackKind kind)
    {
    }
}
