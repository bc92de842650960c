/*
 * Two controllers turn XML returned by a service into lists of matches and of ties for the XPApp
 * navigation system. Each constructor reads its master model from the navigation parameters, and
 * the service URL comes from that master. makeService empties the model and sets up the service.
 * The result arrives either through OnEndServiceCall, which fills the model and then reports
 * through loadDone, or through GetAsync, which fills it and returns it directly. The Get*
 * overrides then expose the filled model by count, by index and as a prototype model.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.IO;
using System.Linq;
using System.Net.Http;
using Cirrious.CrossCore;
using System.Xml.Linq;
using VallaNia.TennisTicker.Core.Services;
using VallaNia.TennisTicker.Core.Model;
using VallaNia.XPlatform;

namespace VallaNia.TennisTicker.Core.Controller
{
    //============================================================================================
    // MatchController is the controller used by the XPApp system
    
	public class MatchController: XPController
	{
		/// <summary>
		/// Holds every parsed match in the list itself, and each match also in its Planned, Live or
		/// Completed sublist.
		/// </summary>
		public MatchList Model;
		
		
		/// <summary>
		/// Default endpoint, used when the master supplies no service URL of its own.
		/// </summary>
		private string myServiceUrl = "http://www.livedata.example/scoring/livescoreservice.aspx?tournid=369";


		public MatchController(List<XPNaviParameter> paramtrs) : base()
		{
			Model = new MatchList();
			// A "tie" parameter takes priority; the tournament is looked up only when there is
			// none.
			Model.master = XPApp.GetParamModelInstance (paramtrs, "tie");
		
			if (Model.master == null) // master von tournament
			{
				Model.master = XPApp.GetParamModelInstance (paramtrs, "tournament");
				// This is a direct cast, so a master of any other type throws
				// InvalidCastException.
				var tournament = (Tournament)Model.master;
		
				// Only an empty string keeps the default URL; a null urlMatchService passes this
				// check and replaces it.
				if (tournament != null && tournament.urlMatchService != "") {
					myServiceUrl = tournament.urlMatchService; 
				}
			}
			else { // master von tie
		
				var tie = (Tie)Model.master;
				
				if (tie != null && tie.urlMatchService != "") {
					myServiceUrl = tie.urlMatchService; 
				}
			}
				
		}





    	protected override XPService makeService(List<XPNaviParameter> p)
		{
	 		// Clearing here means each new service call starts from an empty list, so reloads do
	 		// not stack duplicate matches.
	 		Model.Clear();	// start with a fresh model
	 		
	 		var service = new MatchService();
 			service.UrlPattern = myServiceUrl;
 		
	 		return service;
		}





		public override void OnEndServiceCall(XPService service, XPService.ResultCode result)
		{
			// The model is filled whenever a document arrived, even if the result code is not
			// Successful; loadDone is told the outcome separately.
			var loaded = service.result;
			bool success = result == XPService.ResultCode.Successful;

			// fill model from result
			if (loaded != null) {
				FillModelFromXdoc (loaded);
			}

			loadDone (success);		// result of OnEndServiceCall
		}






		// Matches in XDOC
		private void FillMatches (XDocument loaded, string matchTypeTag, MatchList.MatchType matchType)
		{
			// Descendants matches elements of this name at any depth, not just direct children of
			// the root.
			foreach (var item in loaded.Descendants(matchTypeTag))
			{
				var match = new Match ();
				match.matchType = matchType;
				
				match.MatchId 	    = TryInt(item, "matchid", 0);
				match.MatchName 	= TryString(item, "matchname", "");
				match.MatchStatus 	= TryString(item, "matchstatus", "");
				match.Court  		= TryString(item, "court", "");
				match.SchedTime  	= TryString(item, "schedtime", "");
				
				
				match.Player1  		= TryString(item, "player1", "");
				match.Player2  		= TryString(item, "player2", "");
				// The -1 defaults matter because Match.CalcSetDisplayString prints a set score
				// only when it is 0 or more, so a missing set shows as blank.
				match.Set11  		= TryInt(item, "set11", -1);
				match.Set12  		= TryInt(item, "set12", -1);
				match.Set1TB  		= TryInt(item, "set1tb", -1);
				match.Set21  		= TryInt(item, "set21", -1);
				match.Set22  		= TryInt(item, "set22", -1);
				match.Set2TB  		= TryInt(item, "set2tb", -1);
				match.Set31  		= TryInt(item, "set31", -1);
				match.Set32  		= TryInt(item, "set32", -1);
				match.Set3TB  		= TryInt(item, "set3tb", -1);
				match.Player2Serve  = TryInt(item, "player2serve", -1);
				// -1 means no winner yet, following the legend on Match.Winner.
				match.Winner		= TryInt(item, "winner", -1);
				match.GamePoint1  	= TryString(item, "game1", "");
				match.GamePoint2  	= TryString(item, "game2", "");
				match.scoreCardAvailable = TryInt(item, "scoreCardAvailable", -1);
				

				// The main list drives GetModelEntryCount and GetModelEntryAt, while the sublist
				// groups the match by its state.
				Model.Add (match);

				// NoneAvailable has no case, so such a match would sit only in the main list.
				switch (matchType)
				{
					case MatchList.MatchType.Planned:
						Model.Planned.Add(match);
						break;
					case MatchList.MatchType.Live:
						Model.Live.Add(match);
						break;
					case MatchList.MatchType.Completed:
						Model.Completed.Add(match);
						break;
				}
			}
		}



		// Fill model from decoded xml and get master value
		private void FillModelFromXdoc (XDocument loaded)
		{
			// match xml tags (don't use config values)
			FillMatches (loaded, "match", MatchList.MatchType.Live);
			// The call order fixes the order of the main list: all live matches, then completed,
			// then planned. With 2 live and 3 completed matches, Model[2] is the first completed
			// one.
			FillMatches (loaded, "completed", MatchList.MatchType.Completed);
			FillMatches (loaded, "plan", MatchList.MatchType.Planned);
			
			// extract config values
			foreach (var config in loaded.Descendants ("config"))
			{
				// With several config elements the last one wins; with none, the value stays at
				// MatchList's constructor default of 30.
				Model.LiveScoreRefresh = TryInt (config, "refresh", 30);
			}
		}




		// get model

		public override object GetModel()
		{
			return Model;
		}


		public override IXPModel GetModelMaster()
		{
			// return the master object of model
			if (Model == null)
				return null;

			return Model.master;
		}




		// get number of entries in model

		public override int GetModelEntryCount()
		{
			return Model.Count();
		}


		// get specific entry from model

		public override IXPModel GetModelEntryAt(int position)
		{
			// An out-of-range position throws ArgumentOutOfRangeException from the list indexer.
			return Model[position];
		}



		// generate the general models

		public override XPPrototypeModel GeneratePrototypeModel()
		{
			// takes the Entrylist and creates a XPPrototypeModel
	
			var result = new XPPrototypeModel ();
			result.master = null;
			
			result.details = new List<IXPPrototypeModelItem>();
			foreach (var m in Model)
			{
				// Match implements IXPPrototypeModelItem, so the same match objects are added, not
				// copies.
				result.details.Add (m);
			}
			return result;
		}



		// convenience get method with a XPNaviparameter at average position.. different for every controller

		public async Task<MatchList> GetAsync(List<XPNaviParameter> p)
		{
			// This path calls neither OnEndServiceCall nor loadDone; the caller gets the model
			// from the returned task.
			var service = (MatchService)makeService (p);
			
			var loaded = await service.GetAsync ();
			
			if (loaded != null)
			{
				FillModelFromXdoc(loaded);
			}
			
			if (Model == null)
				Model = new MatchList();
				
			// An empty result becomes one NoneAvailable entry that carries a localized message, so
			// a list view still has a row to show.
			if (Model.Count == 0) // no Model at all
			{
				var localText = XPApp.store.localizer.GetLocalizedString("currently_no_matches_in_live_score");
				Model.Add (new Match { MatchId = 0, MatchName = localText, matchType = MatchList.MatchType.NoneAvailable } );
			}
			
			return Model;
		
		}
	}













    //=========================================================================================
    // TieController is the controller for the Tennis-Ticker
    // it is used by the navigationService 
    
	public class TieController: XPController
	{
		public TieList Model;


		public TieController(List<XPNaviParameter> paramtrs) : base()
		{
			Model = new TieList();
			// The league master can be null, and makeService checks for that before reading its
			// URL.
			Model.master = XPApp.GetParamModelInstance (paramtrs, "league");
		}


 
		
		// ========================= Controller ==================================
		


    	protected override XPService makeService(List<XPNaviParameter> p)
		{
	 		Model.Clear();	// start with a fresh model
	 		
	 		var service = new TieService();
 			// Without a master, or with an empty urlTieService, TieService keeps its own
 			// UrlPattern.
 			if (Model.master != null) {
 				var league = (League)Model.master;
				if (league.urlTieService != "") {
					service.UrlPattern = league.urlTieService; 
				}
			}
	 		
	 		return service;
		}



		public override void OnEndServiceCall(XPService service, XPService.ResultCode result)
		{
			var loaded = service.result;
			bool success = result == XPService.ResultCode.Successful;

			// fill model from result
			if (loaded != null)
				FillModelFromXdoc (loaded);

			loadDone (success);		// result of OnEndServiceCall
		}



		// convenience get method with a XPNaviparameter at average position.. different for every controller

		public async Task<TieList> GetAsync(List<XPNaviParameter> p)
		{
			// As with MatchController.GetAsync, this path bypasses OnEndServiceCall and loadDone.
			var service = (TieService)makeService (p);
			
			var loaded = await service.GetAsync ();
			
			if (loaded != null)
			{
				FillModelFromXdoc(loaded);
			}
			
			if (Model.Count == 0) // no Model at all
			{
				var localText = XPApp.store.localizer.GetLocalizedString("currently_no_ties_in_live_score");
				// Setting title makes Tie.TitleValue return this text rather than building it from
				// clubHome and clubGuest, which are null here.
				Model.Add (new Tie { tieId = string.Empty, title = localText} );
			}
			
			return Model;
		
		}
		

		// create a club from its xml element

		Club fillClub(XElement item)
		{
			return new Club {
				clubId = TryString(item, "clubId", ""),
				clubFullName = TryString(item, "clubFullName", ""),
				clubShortName = TryString(item, "clubShortName", ""),
				urlImageSmall = TryString(item, "urlImageSmall", ""),
				urlImageBig = TryString(item, "urlImageBig", ""),
				urlHomepage = TryString(item, "urlHomepage", "")
			};
		}



		private void FillModelFromXdoc (XDocument loaded)
		{
			foreach (var item in loaded.Descendants ("tie")) {

				// Keeps only ties of the master league. If the feed holds ties for leagues "A" and
				// "B" and the master's leagueId is "A", only the "A" ties are added. This line
				// dereferences Model.master, so it needs a league parameter.
				if (TryString (item, "leagueId", "") == Model.master.IdValue) // only add own Ties
				{
					var tie = new Tie();
				
					tie.leagueId = TryString (item, "leagueId", "");
					tie.tieId = TryString (item, "tieId", "");
					tie.urlMatchService = TryString (item, "urlMatchService", "");
					tie.tieDate = TryString (item, "tieDate", "");
					tie.clubHome = fillClub(item.Element("clubHome"));
					tie.clubGuest = fillClub(item.Element("clubGuest"));
					// -1 stands for points not yet delivered by the feed.
					tie.pointHome = TryInt (item, "pointHome", -1);
					tie.pointGuest = TryInt (item, "pointGuest", -1);
				
					Model.Add (tie);
				}
			}
		}


		// XP Standard Model

		public override object GetModel()
		{
			return Model;
		}


		public override IXPModel GetModelMaster()
		{
			// return the master object of model (league)
			if (Model == null)
				return null;

			return Model.master;
		}


		public override int GetModelEntryCount()
		{
			return Model.Count();
		}


		public override IXPModel GetModelEntryAt(int position)
		{
			return Model[position];
		}



		public override XPPrototypeModel GeneratePrototypeModel()
		{
			// takes the Entrylist and creates a XP PrototypeModel
			var result = new XPPrototypeModel ();
			result.master = null;
			
			result.details = new List<IXPPrototypeModelItem>();
			
			foreach (var m in Model)
			{
				result.details.Add (m);
			}
			return result;
		}

	} // class
} // namespace
