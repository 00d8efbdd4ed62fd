namespace ixvetix
{
	/// <summary>
	/// A person on IRC, known by nick!user@host.
	/// </summary>
	public interface IPerson
	{
		string Nickname
		{
			get;
			set;
		}

		string User
		{
			get;
			set;
		}

		string Hostname
		{
			get;
			set;
		}
	}
}
