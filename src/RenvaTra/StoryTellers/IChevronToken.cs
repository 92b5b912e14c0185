namespace RenvaTra.StoryTellers
{
	/// <summary>
	/// One piece of a parsed text: a literal run, or a chevron token such as "&lt;b&gt;".
	/// </summary>
	public interface IChevronToken
	{
		/// <summary>
		/// The text between the chevrons, e.g. "b" for "&lt;b&gt;"; for a literal, the literal text.
		/// </summary>
		string key { get; }
	}
}
