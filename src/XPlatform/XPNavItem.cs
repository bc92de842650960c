using System;
using System.Collections.Generic;

namespace VallaNia.XPlatform
{
	/// <summary>
	/// Base of one navigation step. It owns the parameter list it was built with and later gets a
	/// controller and a view; subclasses decide which controller, view and next step belong to a
	/// selection.
	/// </summary>
	public abstract class XPNavItem {
	
		public List<XPNaviParameter> parameters;		
		public XPController controller;
		
		public int Selection {get;set;}
		
		public IXPView	View;
		
		public int parameterMark;

		public XPNavItem(List<XPNaviParameter> paramtrs)
		{
			// these parameters are owned by the navitem
			parameters = paramtrs;
			// Marks the index of the last parameter present at construction.
			// ReleaseParameterAndRessources cuts the list back from here, and PrevNavItem reads
			// the store entry just before it. An empty list gives -1.
			parameterMark = paramtrs.Count - 1;
			
			// this will be created in createController
			controller = null;
			View = null;
		}
		
		public XPNavItem PrevNavItem()
		{
			// The previous item is read from the app-wide store, not from this item's own list, so
			// the store's parameter order must match navigation depth. Mark 0 or below means there
			// is no previous item and null is returned.
			if (parameterMark > 0) return XPApp.store.parameters[parameterMark - 1].navItem;
			else return null;
		}
		
		public void debug(string s)
		{
			// Only the local copy of s is rebuilt; nothing is written out and the caller's string
			// stays unchanged.
			s = string.Format("{2}: class {0}, path{1}",
				ClassName(), XPNavItemPaths.CompileNavigationPathFromParameters(parameters), s);
		}

		public XPNavItem() {}

		public virtual string ClassName()
		{
			string s = this.GetType().ToString();
			
			// Strips the namespace, so "A.B.MatchNav" becomes "MatchNav". Two types with the same
			// short name in different namespaces therefore compare as equal in ThisIsMe.
			if (s.Contains(".")) {
				int lastPoint = s.LastIndexOf(".");
				s = s.Substring(lastPoint+1);
			}
			return s; 
		}	


		public virtual bool ThisIsMe(XPNavItem item)
		{
			return item.ClassName() == this.ClassName();
		}


		// abstract for every navitem
		
		public abstract XPNavItem CreateInstance(List<XPNaviParameter> paramtrs);

		
		protected abstract XPController makeController(List<XPNaviParameter> paramtrs);
		
		public abstract string GetViewName (List<XPNaviParameter> paramtrs);
		
		
		// create the controller for this APPNAVITEM


		public void CreateController(List<XPNaviParameter> paramtrs) {
			
			controller = makeController(paramtrs);
		}


		/// <summary>
		/// Removes every entry from parameterMark to the end, one at a time at the same index, so
		/// later entries move down and the last surviving index is parameterMark - 1. This includes
		/// the entry at the mark itself, which was the last entry at construction. A mark of -1, from
		/// an empty list at construction, removes every entry.
		/// </summary>
		public void ReleaseParameterAndRessources()
		{
			// release parameters
			while (parameters.Count > Math.Max(parameterMark, 0))
				parameters.RemoveAt(Math.Max(parameterMark, 0));				// last one first !!
			
			ReleaseRessources();
		}

		public virtual void ReleaseRessources()
		{ 
			// may be overwrriten by child classes
			// e.g. to release control items created in navigateFromSelection
		}

		// navigate to the clicked item of prev controller
		public virtual void NavigateFromSelection(int action, int sel)
		{
			// A negative selection means go back, not select an entry, so the forward path never
			// sees an index below zero.
			if (sel < 0) {
				NavigateBack();
				return;
			}
			else
				NavigateForward(action, sel);
		}
		
		public virtual void NavigateFromSelectionWithFilter(int action, int sel, string filter)
		{
			if (sel < 0) {
				NavigateBack();
				return;
			}
			else
				NavigateForwardWithFilter(action, sel, filter);
		}

		
		public virtual void NavigateBack()
		{
			XPApp.SetNavigationItem (PrevNavItem());
		}
		
		public abstract void NavigateForward(int action, int sel);
		
		public abstract void NavigateForwardWithFilter(int action, int sel, string filter);


		
		
		public virtual void RunAction(List<XPNaviParameter> paramtrs)
		{

		}

	} // class XPNavItem

	
	
	
	
	/// <summary>
	/// Navigation item whose forward step stores the clicked model entry under a master tag and
	/// opens the next item named by a detail tag.
	/// </summary>
	public abstract class XPNavItemWithTags : XPNavItem
	{

		public abstract string GetMasterTag();
		public abstract string GetDetailTagForAction(int action, int sel);
	
		
		public XPNavItemWithTags() : base() {}


		public XPNavItemWithTags(List<XPNaviParameter> paramtrs) : base (paramtrs)
		{
			
		}
		

		
		// go forward from element clicked
		public override void NavigateForward(int action, int sel)
		{
		
			// Kept so the list position can be restored when the user comes back to this item.
			Selection = sel;    // memorize selected element
	
			// create new parameter list for next appnavitem
			var mparam = XPApp.GetOrCreateParameter(parameters, GetMasterTag());
			// Needs a controller already set by CreateController; sel must be a valid index into
			// the controller's model.
			mparam.ModelInstance = controller.GetModelEntryAt(sel);		// the clicked model entry
			
					
   			// navigate further on current and set self as parent
			XPApp.Navigate(this,
				new XPNaviParameter(GetDetailTagForAction(action, sel) ));
		}
		
		
		public override void NavigateForwardWithFilter(int action, int sel, string filter)
		{
			
			Selection = sel;    // memorize selected element

	
			// create new parameter list for next appnavitem
			var mparam = XPApp.GetOrCreateParameter(parameters, GetMasterTag());
			mparam.ModelInstance = controller.GetModelEntryAt(sel);		// the clicked model entry
			
					
   			// navigate further on current and set self as parent
			var naviParam = new XPNaviParameter(GetDetailTagForAction(action, sel) );
			// The filter travels on the new parameter, so only the next item receives it.
			naviParam.Filter = filter;
			
			XPApp.Navigate(this, naviParam);
		}
	
	}

} // namespace
