using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VallaNia.XPlatform;


namespace VallaNia.TennisTicker.Core.Model
{
	
	//========================================================================================================
	// a tournament

	public class Tournament : IXPPrototypeModelItem, ILivescoresScorecardProvider, IThreeLineListItem, ITwoLineListItem
	{
		//===================================================================
        // Beispiel aus java-Code eines Providers

		public string EventCatId {get;set;}
        
        // prototype: text is banner ord BESCHREIBUNG  
        public string Text {get;set;}

        // prototype: location is description ord ORT
        public string Location {get;set;}

        // prototype: BESCHREIBUNG2   Title from XML file <title>
        public string Title {get;set;}
        
        
        // ID
        public int TournamentId {get;set;}      

        // icon URL from TennisTicker XML file <urlThumb>
        public string iconUrl {get;set;}

        // urlImageBig in Details from TennisTicker XML file <urlImageBig>
        public string teaserUrl {get;set;}

		// RGB Empfehlung für Katergory-Farbe -- verboten und deshalb unbenutzt
		public string RGBValue {get;set;}


        // tournament Url
        public string TournamentUrl {get;set;}

        // ScoreCard Url
        public string ScoreUrl {get;set;}
        
        // service URL where the match data is located
        public string urlMatchService{get; set;}
        
        
        /// <summary>
        /// teaserUrl gets a fixed default image, because the XML seems to deliver null for it.
        /// </summary>
        public Tournament()
        {
        	iconUrl = "";
			// direkt setzen, da String von XML null zu liefern scheint.
        	teaserUrl = "http://www.media.example/cms/images/image211512.jpg";
		}

		
		
		// Calculated properties
		
		// Identifier of entry
		public string IdValue
		{
			get {return TournamentId.ToString();}
		}
		
		// text1 produced by model
		
		public string TitleValue
		{
			get {return Text;}
		}

		
		// the picture or an URL for online picture
		public string ImageValue
		{
			get {return iconUrl;}
		}


		public string GetScorecardUrl()
		{
			return ScoreUrl;
		}
		
		public string TextValue3 { get {return Location;} }
		public string TextValue2 { get {return Title;} }
	}



	[DataContract]
	public class TournamentList : List<Tournament>
	{
		public IXPModel master {get; set;}
	}



	 
	//========================================================================================================
	// a league


	public class League : IXPPrototypeModelItem, ILivescoresScorecardProvider
	{
		//========================================================================
		// Beispiel aus java-Code eines Providers

 		// event id, assigned from controller
 		public string eventid {get;set;}

		// Liga im Klartext
		public string fullName {get;set;}

 		// URL zur Liga-Fahne -- obsolet
 		public string imageUrl {get;set;}
 		
 		// URL zum Promo-Picture
 		public string promoImageUrl {get;set;}

 		// IDD: 
 		public string leagueId {get;set;}
 		
 		// End-service URL for getting the ties
 		public string urlTieService {get; set;}
	
 		// ScoreCard Url
 		public string ScoreUrl {get;set;}
 		
		// Getter
		public string IdValue
		{
			get {return leagueId;}
		}
		
		
		
		// text1 produced by model
		
		public string TitleValue
		{
			get {return fullName;}
		}

		
		// the picture or an URL for online picture
		public string ImageValue
		{
			get {return imageUrl;}
		}
 		
 		
		public string GetScorecardUrl()
		{
			return ScoreUrl;
		}
	}



	[DataContract]
	public class LeagueList : List<League>
	{
		public IXPModel master {get; set;}
	}






	public class EventCategory: IXPPrototypeModelItem
	{
		//========================================================================
		// Beispiel aus java-Code eines Providers

 		// Event-Category im Klartext
		public string fullName {get;set;}

 		// URL zur Fahne von eventCater
 		public string iocCode {get;set;}
 		public string urlFlagSmall {get;set;}
 		
 		// End-service URL for getting the events or leagues
 		public string urlTournamentOrLeagueService {get; set;}


 		// IDD: tournamentId
 		public string id {get;set;}

 		// 0 => Tournament, 1 => League
 		public int isLeague {get;set;}
 		
 		

		//========================================================================
		// Property used for Prototype entry list
 				
		public string IdValue
		{
			get {return id;}
		}
		
		
		
		// text1 produced by model
		
		public string TitleValue
		{
			get {return fullName;}
		}

		
		// the picture or an URL for online picture
		public string ImageValue
		{
			get {return urlFlagSmall;}
		}
		
		
		
		public override string ToString()
		{
			return fullName;
		}
 		
	}



	[DataContract]
	public class EventCategoryList : List<EventCategory>
	{
		public IXPModel master {get; set;}
	}


	//====================================================================================================
	// Club
	public class Club : IXPPrototypeModelItem
	{
		//========================================================================
		
		// ClubID
		public string clubId {get;set;}
		
		// Full name
		public string clubFullName {get;set;}
		
		// short name
		public string clubShortName {get;set;}
		
		
		// Internet links
		public string urlImageSmall {get;set;}
		public string urlImageBig {get;set;}
		public string urlHomepage {get;set;}
		
		
 		
		//========================================================================
		// Property used for Prototype entry list
 				
		public string IdValue
		{
			get {return clubId;}
		}
		
		
		
		// text1 produced by model
		
		public string TitleValue
		{
			get {return clubFullName;}
		}

		
		// the picture or an URL for online picture
		public string ImageValue
		{
			get {return urlImageSmall;}
		}
		
		
 		
	}



	[DataContract]
	public class ClubList : List<Club>
	{
	}




	//======================================================================================
	// Country
	public class Country: IXPPrototypeModelItem
	{
		//========================================================================
		// Beispiel aus java-Code eines Providers

 		// Country im Klartext wie Poland Open
		public string fullName {get;set;}

 		// Landeskürzel wie POL
 		public string iocCode {get;set;}

 		// URL zur Fahne
 		public string urlFlagSmall {get;set;}
 
 		// artwork for badge
 		public string badge {get;set;}
 		public string urlHeader {get;set;}
 		
 		// some national website with tournament infos
 		public string urlWeb {get; set;}
 
 		//========================================================================
		// Property used for Prototype entry list
 				
		public string IdValue
		{
			get {return iocCode;}
		}
		
		
		
		// text1 produced by model
		
		public string TitleValue
		{
			get {return fullName;}
		}

		
		// the picture or an URL for online picture
		public string ImageValue
		{
			get {return urlFlagSmall;}
		}

		public string Badge
		{
			get {return badge;}
		}
		
		public override string ToString()
		{
			return fullName;
		}
	}



	[DataContract]
	public class CountryList : List<Country>
	{
	}





	//======================================================================================
	// Tie
	public class Tie : IXPPrototypeModelItem
	{
		//========================================================================
		
		// Beispiel aus java-Code eines Providers
		
		// LeagueID
		public string leagueId {get;set;}
		
		// TieID
		public string tieId {get;set;}
		
		// TieDate
		public string tieDate {get;set;}
		
		// Home Club
		public Club	clubHome {get;set;}
		
		// Guest Club	
		public Club	clubGuest {get;set;}
		
		// service to get match from
		public string urlMatchService {get;set;}
		
		// match points if available (for request from livescore service)
		public int pointHome {get;set;}
		public int pointGuest {get;set;}
		
		// tie info tag, marking special or preload ties
		public string title {get;set;}
		
		
 		
		//========================================================================
		// Property used for Prototype entry list
 				
		public string IdValue
		{
			get {return tieId;}
		}
		
		
		
		// text1 produced by model
		
		public string TitleValue
		{
			get {
				// The title is built once on first read from the two short club names, for example
				// "TCA - TCB", and then stored. A tie with no title and a null club throws here.
				if (string.IsNullOrEmpty(title))
					title = string.Format("{0} - {1}", clubHome.clubShortName, clubGuest.clubShortName);
				 return title;
			}
		}

		
		// the picture or an URL for online picture, empty here
		public string ImageValue
		{
			get {return "";}
		}
		
		
		
 		
	}




	[DataContract]
	public class TieList : List<Tie>
	{
		public IXPModel master {get; set;}
	}





     //======================================================================================
    // Match
    
    
	public class Match : IXPPrototypeModelItem
	{
		//========================================================================
	
		//   Herkunft der Match-Daten
		public MatchList.MatchType	matchType;
		
		
		
		public int MatchId {get;set;}
        
        // prototype: text is banner ord BESCHREIBUNG  
        public string MatchName {get;set;}
        
        public string MatchStatus {get;set;}


		public string Court {get;set;}
		public string SchedTime {get;set;}

        
        public string Player1  {get;set;}
        public string Player2  {get;set;}

        public int Set11  {get;set;}
        public int Set12  {get;set;}
        public int Set1TB  {get;set;}

        public int Set21  {get;set;}
        public int Set22  {get;set;}
        public int Set2TB  {get;set;}

        public int Set31  {get;set;}
        public int Set32  {get;set;}
        public int Set3TB  {get;set;}

		public int Player2Serve  {get;set;}


		/// <summary>
		/// scoreCardAvailable and Player2Serve also use -1 when the value is absent from the feed.
		/// </summary>
		public int Winner  {get;set;}		// -1 no winner, 0 for draw, 1 for player1, 2 for player2

        public string GamePoint1  {get;set;}
        public string GamePoint2  {get;set;}
        
        public int scoreCardAvailable {get;set;}

		//========================== prototype properties ============================
		
		// Identifier of entry
		public string IdValue
		{
			get {return MatchId.ToString();}
		}
		
		// text1 produced by model
		public string TitleValue
		{
			get {return MatchName;}
		}

		
		// the picture or an URL for online picture
		public string ImageValue
		{
			get {return "";}
		}


		// get setScore and tiebreak Score

		public void CalcSetDisplayString(int forSetNo, int forPlayer, out string setPoint, out string tbPoint)
		{
			// A set number other than 1 to 3 leaves every value at -1, so both outputs come back
			// empty.
			int setPoint1 = -1, setPoint2 = -1, tbPoint1 = -1;

			switch (forSetNo) { 
			case 1:
				setPoint1 = Set11;
				setPoint2 = Set12;
				tbPoint1 = Set1TB;
				break;
			case 2:
				setPoint1 = Set21;
				setPoint2 = Set22;
				tbPoint1 = Set2TB;
				break;
			case 3:
				setPoint1 = Set31;
				setPoint2 = Set32;
				tbPoint1 = Set3TB;
				break;
			}
			
			// Swapping makes setPoint1 the asked-for player's games, so one caller routine serves
			// both score columns. The single tiebreak value is not swapped.
			if (forPlayer == 2) {
				
				var t = setPoint1;
				setPoint1 = setPoint2; setPoint2 = t;
			}

			setPoint = "";
			tbPoint = "";
			if (setPoint1 >= 0) {
				setPoint = setPoint1.ToString();
			}

			// The tiebreak is shown only on the side that lost the set 6-7; for example a set of
			// 6-7 with tiebreak 5 shows "6" and "5" for that player and "7" alone for the other.
			if (setPoint1 == 6 && setPoint2 == 7 && tbPoint1 >= 0) {
				tbPoint = tbPoint1.ToString();
			}
		}
		
		//======================== Empty constructor ==============
		
		public Match()
		{
		}
		
	}





	// a list of matches
	
	[DataContract]
	public class MatchList : List<Match>
	{
		/// <summary>
		/// NoneAvailable marks the placeholder entry made when no matches are loaded; it never
		/// appears in the Planned, Live or Completed sublists.
		/// </summary>
		public enum MatchType { Planned = 0, Live = 1, Completed = 2, NoneAvailable = 10 };
	
		// the model classes of each type
		public List<Match> Planned;
		public List<Match> Live;
		public List<Match> Completed;


		// new property master
		public IXPModel master {get; set;}
		
		// refresh Interval for LiveScore
		public int LiveScoreRefresh { get; set; }

		//======================= construction
		
		public MatchList() : base()
		{
			Planned = new List<Match>();
			Live = new List<Match>();
			Completed = new List<Match>();
			// Default refresh interval, used until a config element in the loaded data sets
			// another value.
			LiveScoreRefresh = 30;
		}

		public string GetScoreCardUrl()
		{
			// Returns the same fixed URL for every list, whatever matches it holds.
			return "http://www.livedata.example/app/DemoFiles/Scards/ScoreCard7342.PDF";
		}	
	}




}
