/*
 * Keeps app-wide services and navigation state in one static store that InitApp fills once. Most
 * static methods read XPApp.store without a null check, so InitApp must run first. Paths such as
 * "a/b=1" are split into key/value parameters. Navigate pushes the last parameter onto the shared
 * stack, builds a path from the whole stack and resolves it through navPaths to a nav item. It
 * then creates that item's controller and either runs its action or creates and starts its view.
 * Going back walks PrevNavItem and releases resources until it reaches the target item.
 */
using System;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;

namespace VallaNia.XPlatform
{
	public class XPApp 
	{
		public static XPApp store;


		public XPItemFactory navigator;
		public IXPXMLLoader xmlLoader;
		public IXPTombStoner tombStoner;
		public XPCache cache;
		public XPNavItem currentNavItem;
		public IXPBusyIndicator busyIndicator;


		public XPNavItemRepository navItemsRepository;
		public XPNavItemPaths navPaths;
		public XPControllerRepository controllers;
		public XPViewRepository viewRepository;
		public XPServiceRepository serviceRepository;

		public string BaseUrlForServices { get; set;}
		private const string baseUrlKey ="services.baseUrl";

		public List<XPNaviParameter> parameters;

		public IXPLocalizer localizer;
		public IXPActionPerformer actionPerformer;
		public VallaNia.TennisTicker.Core.ILink linkhandler;

		public Dictionary<int,string> messageStrings;

		public static void InitApp(XPItemFactory nav, IXPXMLLoader xmll, IXPTombStoner stoner, IXPBusyIndicator busy, IXPLocalizer loc,
		                           VallaNia.TennisTicker.Core.ILink linkhandler,string baseUrlForServices)
		{
			// A second call is ignored, so its arguments are discarded.
			if (XPApp.store == null)
			{
				XPApp.store = new XPApp();
				XPApp.store.parameters = new List<XPNaviParameter>();

				XPApp.store.navigator = nav;
				XPApp.store.xmlLoader = xmll;
				XPApp.store.tombStoner = stoner;
				XPApp.store.busyIndicator = busy;
				XPApp.store.linkhandler = linkhandler;

				XPApp.store.cache = new XPCache();

				XPApp.store.BaseUrlForServices = baseUrlForServices;

				XPApp.store.navItemsRepository = new XPNavItemRepository();
				// navPaths resolves against the item repository, and the navigator registrations
				// below run only after all repositories exist.
				XPApp.store.navPaths = new XPNavItemPaths(store.navItemsRepository);

				XPApp.store.controllers = new XPControllerRepository();
				XPApp.store.viewRepository = new XPViewRepository();
				XPApp.store.serviceRepository = new XPServiceRepository();

				XPApp.store.messageStrings = new Dictionary<int, string>();

				XPApp.store.localizer = loc;

				XPApp.store.navigator.RegisterNavItemsInRepository(XPApp.store.navItemsRepository);
				XPApp.store.navigator.RegisterNavPaths(XPApp.store.navPaths);
				XPApp.store.navigator.RegisterServices(XPApp.store.serviceRepository);
				XPApp.store.navigator.RegisterStrings();
			}
		}
		

		public static void PerformAction(List<XPNaviParameter> parameters, string s)
		{
			// InitApp does not set actionPerformer, so it has to be assigned separately before any
			// action runs.
			if (XPApp.store.actionPerformer == null)
			{
				throw new Exception("XPApp.actionPerformer is not set");
			}
			XPApp.store.actionPerformer.Perform(parameters,s);
		}

		public static void Run(string initialPath, bool checkConsistency)
		{
			// When requested, the repositories are checked before the first navigation.
			if (checkConsistency)
			{
				XPApp.store.navItemsRepository.CheckConsistency();
				XPApp.store.controllers.CheckConsistency();
				XPApp.store.viewRepository.CheckConsistency(XPApp.store.navItemsRepository);
			}
			XPApp.Navigate(initialPath);
		}

		public static void RegisterNavItem(XPNavItem navItem)
		{
			XPApp.store.navItemsRepository.RegisterNavItem(navItem);
		}

		public static void RegisterView(IXPView view)
		{
			XPApp.store.viewRepository.RegisterView(view);
		}

		public static void SaveToTemp()
		{
			XPApp.store.tombStoner.Save();
		}

		public static void LoadFromTemp()
		{
			XPApp.store.tombStoner.Load();
		}

		/// <summary>
		/// Empty segments are skipped, and only the text before the first and second '=' is used.
		/// For example, "country/event=5/" gives country (no value) and event=5, while "a=b=c"
		/// gives key a with value b.
		/// </summary>
		public  List<XPNaviParameter> ParseNavigationPath(string navPath)
		{
			List<XPNaviParameter> result = new List<XPNaviParameter>();

			foreach (string s in navPath.Split('/'))
			{
				XPNaviParameter p = null;
				if (s.Length > 0)
				{
					string[] ss = s.Split('=');
					p = new XPNaviParameter(ss[0]);
					if (ss.Length > 1)
					{
						p.Value = ss[1];
					}
					result.Add(p);
				}
			}
			return result;
		}

		/// <summary>
		/// Walks back from the current item, releasing each one that does not match. If nothing
		/// matches, or newItem is null, the whole chain is released and currentNavItem is left
		/// unchanged.
		/// </summary>
		public static  void SetNavigationItem(XPNavItem newItem)
		{
			if (newItem != null)
				newItem.debug("Calling SetNavItem with");
			XPNavItem item = XPApp.store.currentNavItem;
			item.debug("current item");

			while (item != null)
			{
				if (newItem != null && (item.ThisIsMe(newItem)))
				{
					XPApp.store.currentNavItem = item;
					XPApp.store.currentNavItem.debug("set to");
					item.View.ReActivated();
					return;
				}
				item.ReleaseParameterAndRessources();
				item = item.PrevNavItem();
			}
		}

		public static void NavigateWithFilter(string path, string filter)
		{
			List<XPNaviParameter> param = XPApp.store.ParseNavigationPath(path);
			// Only the last path segment is navigated, and the earlier segments are parsed but
			// dropped. An empty path makes Last throw.
			XPNaviParameter lastobj = param.Last(); 
			lastobj.Filter = filter;
			XPApp.Navigate(null, lastobj);
		}

		public static void Navigate(string path)
		{
			List<XPNaviParameter> param = XPApp.store.ParseNavigationPath(path); 
			XPApp.Navigate(null, param.Last());
		}


		/// <summary>
		/// Trims the stack so that its last index is newMark. For example, 5 entries with mark 2
		/// leave 3 entries.
		/// </summary>
		public static void forceParameterListToMark(int newMark)
		{
			if (XPApp.store.parameters!=null)
			{
				while(XPApp.store.parameters.Count-1 > newMark)
				{
					XPApp.store.parameters.RemoveAt(XPApp.store.parameters.Count -1);
				}
			}
		}

		public static void Navigate(XPNavItem callingItem, XPNaviParameter param)
		{
			if (XPApp.store.parameters == null)
			{
				XPApp.store.parameters = new List<XPNaviParameter>();
			}

			// Trims the stack back to the calling item's own parameter, so that navigating from an
			// earlier screen drops the parameters of later screens.
			if (callingItem!=null && callingItem.parameterMark !=XPApp.store.parameters.Count )
			{
				forceParameterListToMark(callingItem.parameterMark);
			}

			// Any entry with the same key, and everything after it, is removed before the push.
			XPApp.PushParameter(param);

			string p = XPNavItemPaths.CompileNavigationPathFromParameters(XPApp.store.parameters); 
			XPNavItem ni = XPApp.store.navPaths.CreateInstance(p, XPApp.store.parameters);
			if (ni == null)
			{
				throw new Exception(string.Format("No NavItemRepositoryItem For Path  '{0}'",p));
			}
			param.navItem = ni;
			// Records the index of this item's parameter, so later navigation from this item can
			// trim back to it.
			ni.parameterMark = XPApp.store.parameters.Count()-1;

			XPApp.store.currentNavItem = ni;
			ni.CreateController(XPApp.store.parameters);

			string viewname = ni.GetViewName(XPApp.store.parameters);

			// An empty view name marks an action-only item.
			if (viewname == "")
			{
				//No ViewInstance For This Path
				ni.RunAction(XPApp.store.parameters);
			}
			else {
				IXPView view = XPApp.store.viewRepository[viewname].CreateInstance(ni);
				ni.View = view;
				view.InitAndRun ();
			}
		}

		public static XPNavItem CurrentNavItem()
		{
			if (XPApp.store.parameters.Count == 0 ) 
			{
				return null;
			}
			XPNaviParameter lastobj = XPApp.store.parameters.Last(); 
			return lastobj.navItem;
		}

		public static XPNaviParameter CurrentNaviParameter()
		{
			if (XPApp.store.parameters.Count == 0 ) 
			{
				return null;
			}
			return XPApp.store.parameters.Last();
		}



		public static void NavigateBack()
		{
			// Returns to the item before the one that owns the last parameter.
			XPApp.SetNavigationItem(XPApp.CurrentNavItem().PrevNavItem());
		}

		public static void AsyncLoadCurrentControllerData(XPController.LoadDoneDelegate loadDone)
		{
			XPApp.store.currentNavItem.controller.AsyncLoad(XPApp.store.parameters, loadDone);
		}

		public static XDocument LoadFromWeb(string url, bool forceLoad)
		{
			return XPApp.store.xmlLoader.LoadFromWeb(url,forceLoad);
		}

		public static XDocument LoadFromFile(string url, bool forceLoad)
		{
			return XPApp.store.xmlLoader.LoadFromFile(url,forceLoad);
		}


		/// <summary>
		/// Searches from the end so that the most recent parameter wins, and compares keys
		/// case-insensitively.
		/// </summary>
		public static XPNaviParameter FindParameter(List<XPNaviParameter> para, String key)
		{
			int i = para.Count() - 1;
			key = key.ToLower (); //Locate case insensitive
			for(;i>=0; i--) {
				if (para[i].Key.ToLower() == key) {
					return para[i];
				}
			}
			return null;
		}

		public static XPNaviParameter GetOrCreateParameter(List<XPNaviParameter> parameters, string key)
		{
			// When null is passed, a local list is created, so the caller only sees the new
			// parameter through the return value.
			if (parameters == null)
			{
				parameters = new List<XPNaviParameter>();
			}

			XPNaviParameter np = XPApp.FindParameter(parameters,key);
			if (np == null)
			{
				np = new XPNaviParameter();
				np.Key = key;
				parameters.Add(np);
			}
			return np;
		}

		public static string GetParamValue(List<XPNaviParameter> para,string key)
		{
			XPNaviParameter p = XPApp.FindParameter(para,key);
			if (p == null)
			{
				// A missing key yields an empty string rather than null.
				return "";
			}
			return p.Value;
		}



		public static IXPModel GetParamModelInstance(List<XPNaviParameter> para,string key)
		{
			XPNaviParameter p = XPApp.FindParameter(para,key);
			if (p == null)
			{
				return null;
			}
			return p.ModelInstance;
		}

		public static bool LastParamMatches(List<XPNaviParameter> paramtrs, string match)
		{
			if (paramtrs.Count == 0)
			{
				return false;
			}
			// Compares keys exactly, unlike FindParameter.
			return (paramtrs[paramtrs.Count - 1].Key == match);
		}

		public static void StartBusy(object ctx = null)
		{
			XPApp.store.busyIndicator.Busy(ctx);
		}
		public static void DoneBusy()
		{
			XPApp.store.busyIndicator.Done();
		}

		public static string GetBaseUrlForServices()
		{
			return XPApp.store.BaseUrlForServices;
		}


		public static void FreeItemsOnLowMemory()
		{
			XPApp.store.cache.FreeItemsOnLowMemory();
		}

		public static  void DisposeCacheItemWithKey(string key)
		{
			XPApp.store.cache.DisposeItemWithKey(key);
		}

		/// <summary>
		/// For example, with [country, event, match] on the stack, pushing event matches at index
		/// 1, removes event and match, and then appends, which leaves [country, event]. Keys are
		/// compared case-sensitively.
		/// </summary>
		public static void PushParameter(XPNaviParameter para) {
			
			int i = 0;
			bool stop = false;
			while (!stop)
			{
				if (i >= XPApp.store.parameters.Count)
				{
					//Reached End
					stop = true;
				}
				else
				{
					XPNaviParameter xp = XPApp.store.parameters[i];
					if (xp.Key == para.Key)
					{
						while (XPApp.store.parameters.Count - 1 >= i)
						{
							XPApp.store.parameters.RemoveAt(i);
						}
						stop = true;
					}
				}
				if (stop == false)
				{
					i++;
				}
			}
			XPApp.store.parameters.Add(para);
		}

		public static void AddMessageString(int id, string fallbackValue)
		{
			// Dictionary.Add throws on a duplicate id.
			XPApp.store.messageStrings.Add(id,fallbackValue);
		}

		public static string GetLocalzedStringForId(int id)
		{

			if (XPApp.store.messageStrings.ContainsKey(id))
			{
				return XPApp.GetLocalzedStringForFallbackValue(XPApp.store.messageStrings[id]);
			}
			// An unknown id returns placeholder text that contains the id instead of throwing.
			return string.Format("(No String For Id {0})",id);
		}


		public static string GetLocalzedStringForFallbackValue(string fallbackValue)
		{
			return XPApp.store.localizer.GetLocalizedString("",fallbackValue);
		}
	}
}
