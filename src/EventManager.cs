using System;

/// <summary>
/// Static game events, so scripts in any scene can tell each other about cash and purchases
/// without holding references.
/// </summary>
public static class EventManager
{
    public static event Action OnCashUpdated;
    public static event Action<string> OnSpecialSlidesPurchaseSuccess;

    public static void CashUpdated()
    {
        if (OnCashUpdated != null)
        {
            OnCashUpdated();
        }
    }

    /// <summary>
    /// The message is the text listeners show, such as the unlocked slide and the cash added.
    /// </summary>
    public static void SpecialSlidesPurchaseSuccess(string message)
    {
        if (OnSpecialSlidesPurchaseSuccess != null)
        {
            OnSpecialSlidesPurchaseSuccess(message);
        }
    }
}
