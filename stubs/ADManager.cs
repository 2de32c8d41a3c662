// Stand-in for the Android toast, a device call: it logs the text.
public class ADManager
{
    public static ADManager _instance = new ADManager();

    public void androidToast(string text) { UnityEngine.Debug.Log("toast " + text); }
}
