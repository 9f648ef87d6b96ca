/// <summary>
/// The click sounds; each name is also its clip's file under Resources/Sounds.
/// </summary>
public enum Audio
{
	Button_Click,
	Navigation_Click,
	Claim_Click
}
