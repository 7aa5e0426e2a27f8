using Funplus;
using UI;
using UnityEngine;

/// <summary>
/// Asks the player to bind an account: a button for each type the build offers binds it.
/// </summary>
public class BindAccountPopup : Popup
{
    public class Parameter : Popup.PopupParameter
    {
    }

    public GameObject facebookButton;
    public GameObject googleButton;

    public override void OnShow(UIParameter orgParam)
    {
        facebookButton.SetActive(AccountManager.Instance.CanShowFacebook());
        googleButton.SetActive(AccountManager.Instance.CanShowGoolgePlay());
    }

    public void OnFacebookClick()
    {
        Bind(FunplusAccountType.FPAccountTypeFacebook);
    }

    public void OnGoogleClick()
    {
        Bind(FunplusAccountType.FPAccountTypeGooglePlus);
    }

    public void OnCloseClick()
    {
        UIManager.inst.ClosePopup(ID);
    }

    void Bind(FunplusAccountType type)
    {
        UIManager.inst.ClosePopup(ID);
        AccountManager.Instance.BindAccount(type);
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

    public override void OnShow(UIParameter orgParam)
    {
        Parameter param = orgParam as Parameter;
        PlayerPrefsEx.SetIntByUid("recommend_" + param.level, 1);
        PlayerPrefsEx.Save();
    }

    public void OnCloseClick()
    {
        UIManager.inst.ClosePopup(ID);
    }
}
