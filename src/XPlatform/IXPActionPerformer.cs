/*
 * Contract for running an action, named by a string, with navigation parameters.
 */
using System.Collections.Generic;

namespace VallaNia.XPlatform 
{
	public interface IXPActionPerformer
	{
		void Perform(List<XPNaviParameter> parameters, string actionString);
	}
}
