using UI;

/// <summary>
/// Asks the player to bind an account.
/// </summary>
public class BindAccountPopup : Popup
{
    public class Parameter : Popup.PopupParameter
    {
    }
}

/// <summary>
/// Asks for a review at a stronghold milestone, and marks that milestone as shown.
/// </summary>
public class RecommendPopUp : Popup
{
    public class Parameter : Popup.PopupParameter
    {
        public int level;
    }
}
