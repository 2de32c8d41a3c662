using UnityEngine;
using UnityEngine.UI;

// Pop-up dialogs. Their prefabs are not written: a dialog is an active object, named after its
// type, with a Text that holds the message.
public class PopUiManager
{
    public enum EN_PopType { e_CustomDialog }

    static PopUiManager s_instance;

    public static PopUiManager GetInstance() { return s_instance ??= new PopUiManager(); }

    public void ShowPresentPopUI(EN_PopType type, string text)
    {
        new GameObject(type.ToString()).AddComponent<Text>().text = text;
    }
}
