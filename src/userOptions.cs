/// <summary>
/// Holds one user's name, email, status, id, role and age; the constructor sets every string empty
/// and both numbers to zero.
/// </summary>
public struct userOptions
{
	public string userName;
	public string userEmail;
	public string userStatus;
	public string id;
	public uint userRole;
	public uint userAge;
	
	public userOptions(string id)
	{
		userName = string.Empty;
		userEmail = string.Empty;
		userStatus = string.Empty;
		this.id = string.Empty;
		userRole = 0;
		userAge = 0;
	}
}
