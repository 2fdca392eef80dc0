/*
 * Keeps one ControlDependencyManager per page, in which dependency controls are registered by key.
 * When one control produces an ActionResult, CompleteActionResult appends the results of every
 * other control marked Dirty and clears their Dirty flags, so each changed control reports once.
 */
using System.Web.UI;
using System.Collections.Generic;

namespace SysaVo.WebForms.Internal
{
    using SysaVo.WebForms.Internal.Ajax;
	using System;
	using Internal;
	
	#region public class ControlDependencyManager
    public class ControlDependencyManager
    {
		#region Properties
        public Dictionary<string, IDependencyControl> Dependencies
        {
            get { return _dependencies; }
        }

		#region properties: underlying fields
		Dictionary<string, IDependencyControl> _dependencies;
		#endregion
		#endregion
		
		#region constructors
        private ControlDependencyManager()
        {
            _dependencies = new Dictionary<string, IDependencyControl>();
        }
		#endregion
		#region steriotype: Singleton
        public static ControlDependencyManager GetCurrent(System.Web.UI.Page page)
        {
            ControlDependencyManager current;

            if (page == null)
                throw new ArgumentNullException("page");

            // Page.Items is keyed by the manager's Type, so every caller on the same page instance
            // shares one manager and a new page starts with an empty one.
            current = page.Items[typeof(ControlDependencyManager)] as ControlDependencyManager;
            if (current == null)
            {
                current = new ControlDependencyManager();
                page.Items[typeof(ControlDependencyManager)] = current;
            }
            return current;
        }
		#endregion

		#region instance methods: operators
        public void RegisterDependency(string key, IDependencyControl control)
        {
            // A duplicate key is silently ignored, so the first control registered under a key
            // stays.
            if (!_dependencies.ContainsKey(key))
                _dependencies.Add(key, control);
        }

        public IDependencyControl GetDependencyControl(string key)
        {
            if (_dependencies.ContainsKey(key))
                return _dependencies[key];
            return null;
        }

        public void CompleteActionResult(IDependencyControl control, ActionResult actionResult)
        {
            // The existing items are copied first, so the appended results follow the caller's own
            // items in the final array.
            List<ActionResultItem> newItems = new List<ActionResultItem>(actionResult.items);
            foreach (KeyValuePair<string, IDependencyControl> entry in _dependencies)
            {
                if (entry.Value.Dirty)
                {
                    // The calling control's own result is already in actionResult, so it is not
                    // added again, but its Dirty flag is still cleared.
                    if (entry.Value != control)
                        newItems.Add(entry.Value.GetActionResult());
                    entry.Value.Dirty = false;
                }
            }
            // The array is replaced rather than modified, since arrays cannot grow.
            actionResult.items = newItems.ToArray();
        }
        #endregion
    }
	#endregion
}
