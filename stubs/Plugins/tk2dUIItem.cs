// Stand-in for the 2D Toolkit tk2dUIItem (a touchable button): the host presses, releases and
// clicks it with SimulateDown / SimulateUp / SimulateClick, which send the matching method name (when
// not empty) to sendMessageTarget with this item as the argument. An item that is disabled or not
// active in hierarchy cannot be touched: it sends nothing and a warning goes to stderr.
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
    public GameObject sendMessageTarget;
    public string SendMessageOnDownMethodName = "";
    public string SendMessageOnUpMethodName = "";
    public string SendMessageOnClickMethodName = "";

    public void SimulateDown()
    {
        Send(SendMessageOnDownMethodName);
    }

    public void SimulateUp()
    {
        Send(SendMessageOnUpMethodName);
    }

    public void SimulateClick()
    {
        Send(SendMessageOnClickMethodName);
    }

    void Send(string methodName)
    {
        if (!enabled || !gameObject.activeInHierarchy)
        {
            Debug.LogWarning("tk2dUIItem '" + name + "' is not active; it cannot be touched.");
            return;
        }
        if (string.IsNullOrEmpty(methodName) || sendMessageTarget == null) return;
        sendMessageTarget.SendMessage(methodName, this);
    }
}
