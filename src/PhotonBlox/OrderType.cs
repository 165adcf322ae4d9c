namespace PhotonBlox
{
	/// <summary>
	/// Kinds of orders the crowd manager batches per character; sent over the network as int.
	/// </summary>
	public enum OrderType
	{
		Move,
		Skill,
		Target,
		Interact,
		Attribute,
		Death,
		Restore
	}
}
