// Stand-in for Unibill's UnibillError (an initialisation error; the stand-in raises none).
/// <summary>
/// An initialisation error. Unibiller.Errors is always empty in the stand-in.
/// </summary>
public class UnibillError
{
}
