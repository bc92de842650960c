/*
 * Turns a binding's int value and a converter parameter into one of three LED image names for
 * match status lights. The base class keeps the match type, and the two subclasses fix it to Live
 * or Completed so each can be used as a parameterless binding converter. A light is lit only when
 * value equals the parameter and both are 1 or 2: yellow for live, green for completed, and off in
 * every other case.
 */
using Cirrious.CrossCore.Converters;
using System.Globalization;
using System;
using VallaNia.TennisTicker.Core.Model;

namespace VallaNia.TennisTicker.Core
{
	public abstract class TennisImageValueConverter : MvxValueConverter<int, string>
	{
		private MatchList.MatchType _matchtype;
		public TennisImageValueConverter(MatchList.MatchType matchtype){
			_matchtype = matchtype;
		}

		protected override string Convert (int value, Type targetType, object parameter, CultureInfo culture)
		{
			var green = "ledgreen";
			var yellow = "ledyellow";
			var off = "ledoff";

			int intparam;
			// A missing or non-numeric parameter counts as 0, which never matches. For example,
			// value 2 with parameter "2" on Live gives "ledyellow", and value 2 with parameter "1"
			// gives "ledoff".
			if (parameter == null || !Int32.TryParse(parameter.ToString(),out intparam))
				intparam = 0;

			if (value == 1 && intparam == 1)
			{
				if (_matchtype == MatchList.MatchType.Live)
				{
					return yellow;
				}
				else if (_matchtype == MatchList.MatchType.Completed)
				{
					return green;
				}
			}
			else if (value == 2 && intparam == 2)
			{
				if (_matchtype == MatchList.MatchType.Live)
				{
					return yellow;
				}
				else if (_matchtype == MatchList.MatchType.Completed)
				{
					return green;
				}
			}

			return off;
		}
	}

	/// <summary>
	/// Status lights of live matches.
	/// </summary>
	public class LiveTennisImageValueConverter : TennisImageValueConverter
	{
		public LiveTennisImageValueConverter() : base(MatchList.MatchType.Live) {}
	}

	/// <summary>
	/// Status lights of completed matches.
	/// </summary>
	public class CompletedTennisImageValueConverter : TennisImageValueConverter
	{
		public CompletedTennisImageValueConverter() : base(MatchList.MatchType.Completed) {}
	}
}
