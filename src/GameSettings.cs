/// <summary>
/// Settings and flags shared by the whole game for one app session.
/// </summary>
public static class GameSettings {
    // Set from the Firebase dependency check, which may finish off the main thread.
    public static bool firebaseAvailable = false;
    // Finished games that count toward the interstitial interval.
    public static int adsCount = 0;
    public static float m_scaleFactor = 1;
}
