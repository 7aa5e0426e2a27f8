/// <summary>
/// One account bound to the player: the social id, its type (as the SDK's enum and as the
/// server's name, e.g. "facebook"), the cached name and email, the bind time, and whether the
/// server already knows it.
/// </summary>
public class AccountInfo
{
    public string AccountID = string.Empty;
    public Funplus.FunplusAccountType AccountType = Funplus.FunplusAccountType.FPAccountTypeUnknown;
    public string AccountName = string.Empty;
    public string AccountEmail = string.Empty;
    public string Type = string.Empty;
    public int CTime;
    public bool IsSyn;
}
