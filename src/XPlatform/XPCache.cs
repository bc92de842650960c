/*
 * Holds disposable items under string keys, each wrapped with a dispose mark. A low-memory sweep
 * removes entries that are marked or empty, disposing only the marked ones. Replacing a key
 * disposes the previous item first.
 */
using System;
using System.Collections.Generic;

namespace VallaNia.XPlatform
{
	public class XPCacheItem : IDisposable
	{
		public IDisposable Item { get; set; }
		public bool IsMarkedForDispose{get;set;}

		public XPCacheItem(IDisposable it)
		{
			this.Item =it;
			this.IsMarkedForDispose = false;
		}

		public void Dispose ()
		{
			if (this.Item != null)
			{
				this.Item.Dispose();
			}
		}
	}


	public class XPCache : Dictionary<string,XPCacheItem>
	{
		public XPCache()
		{

		}

		public void FreeItemsOnLowMemory()
		{
			//Collect Items For Deletion To Not Disturb the Enumerator
			List<string> itemsMarkedForDispose = new List<string>();
			// Keys are collected first because removing from a Dictionary while enumerating it
			// throws.
			foreach(string key in this.Keys)
			{
				XPCacheItem item =this[key];
				if (item.IsMarkedForDispose)
				{
					itemsMarkedForDispose.Add(key);
				}
				else if (item.Item == null)
				{
					itemsMarkedForDispose.Add(key);
				}
			}

			//Dispose Marked Items
			foreach(string key in itemsMarkedForDispose)
			{
				XPCacheItem item =this[key];
				if (item.IsMarkedForDispose)
				{
					item.Dispose();
					this.Remove(key);
				}
				// An entry that is unmarked but holds a null item is removed without Dispose. If
				// an entry is both marked and null, the second Remove finds no key and just
				// returns false.
				if (item.Item == null)
				{
					this.Remove(key);				
				}
			}

			//Done
			itemsMarkedForDispose.Clear();
		}

		public void DisposeItemWithKey(string key)
		{
			if (this.ContainsKey(key))
			{
				XPCacheItem item = this[key];
				item.Dispose();
				this.Remove(key);
			}
		}

		public void SetOrReplaceItem(string key, XPCacheItem item)
		{
			// Disposes the old item so it is not left undisposed, and clears the key so that Add
			// does not throw.
			if (this.ContainsKey(key)){
				this.DisposeItemWithKey(key);
			}
			this.Add(key,item);
		}
	}
}
