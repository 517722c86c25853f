using UnityEngine;

/// <summary>
/// Haptic feedback; the device offers one vibration, whatever the strength asked.
/// </summary>
public static class VibrationUtils
{
    public enum VibrationType
    {
        Light,
        Medium,
        Strong
    }

    public static void Vibrate(VibrationType type)
    {
        Handheld.Vibrate();
    }
}
