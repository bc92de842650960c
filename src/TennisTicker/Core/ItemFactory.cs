/*
 * Sets up the tennis app inside the XPlatform framework. It adds one nav item per screen and one
 * data service per kind of entry to the repositories it is given. It maps navigation paths to nav
 * item names and stores the UI message texts under the integer values of MessageStringEnum. The
 * paths form a tree rooted at /country, and below an event category the tree splits into leagues
 * and tournaments.
 */
using VallaNia.XPlatform;
using VallaNia.TennisTicker.Core.NavItems;
using VallaNia.TennisTicker.Core.Services;

namespace VallaNia.TennisTicker.Core
{
	public class ItemFactory : XPItemFactory
	{
		/// <summary>
		/// Values run from 0 to 6 in declaration order. RegisterStrings uses them as message ids,
		/// so reordering or inserting members changes which id each text is stored under.
		/// </summary>
		public enum MessageStringEnum { Loading=0, NoEvents, NoTournaments, NoLeagues, NoTies, NoMatches, CurrentScore };
		
		public override void RegisterNavItemsInRepository(XPNavItemRepository repository)
		{
			repository.RegisterNavItem(new CountryNavItem());
			repository.RegisterNavItem(new EventCategoryNavItem());
			repository.RegisterNavItem(new LeagueNavItem());
			repository.RegisterNavItem(new MatchNavItem());
			repository.RegisterNavItem(new TieNavItem());
			repository.RegisterNavItem(new TournamentNavItem());
		}
		
		public override void RegisterNavPaths(XPNavItemPaths paths)
		{
			paths.RegisterNavPath ("/country", "CountryNavItem");
			paths.RegisterNavPath ("/country/eventcat", "EventCategoryNavItem");
			paths.RegisterNavPath ("/country/eventcat/league", "LeagueNavItem");
			paths.RegisterNavPath ("/country/eventcat/tournament", "TournamentNavItem");
			paths.RegisterNavPath ("/country/eventcat/league/tie", "TieNavItem");
			paths.RegisterNavPath ("/country/eventcat/league/tie/match", "MatchNavItem");
			// A second path ends at MatchNavItem, so the same match screen is reached from
			// tournaments as well as from league ties.
			paths.RegisterNavPath ("/country/eventcat/tournament/match", "MatchNavItem");
		}
		
		public override void RegisterServices(XPServiceRepository services)
		{
			services.RegisterService( new CountryService() );
			services.RegisterService( new EventCategoryService() );
			services.RegisterService( new LeagueService() );
			services.RegisterService( new TieService() );
			services.RegisterService( new TournamentService() );
			services.RegisterService( new MatchService() );
		}
		
		public override void RegisterStrings()
		{
			XPApp.AddMessageString((int)(MessageStringEnum.Loading), "(one moment please)");
			XPApp.AddMessageString((int)(MessageStringEnum.NoEvents), "(currently no events in live score)");
			XPApp.AddMessageString((int)(MessageStringEnum.NoTournaments), "(currently no tournaments in live score)");
			XPApp.AddMessageString((int)(MessageStringEnum.NoLeagues), "(currently no leagues in live score)");
			XPApp.AddMessageString((int)(MessageStringEnum.NoTies), "(currently no ties in live score)");
			XPApp.AddMessageString((int)(MessageStringEnum.NoMatches), "(currently no matches in live score)");
			// {0} and {1} are placeholders for two values that the caller fills in with a format
			// call.
			XPApp.AddMessageString((int)(MessageStringEnum.CurrentScore), "current score: {0} : {1}");
		}	
	}
}
