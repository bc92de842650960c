namespace VallaNia.TennisTicker.Core.Model 
{
	/// <summary>
	/// Gives the address of a live scorecard.
	/// </summary>
	public interface ILivescoresScorecardProvider
	{
		string GetScorecardUrl ();
	}
}
