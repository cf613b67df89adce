/*
 * Keeps a per-enum-type registry of UI controls that either are a record (IAm) or depend on
 * records (IHave), and tells them on the UI thread when a record of that type changes or is
 * deleted. IAm and IHave store entries in a shared CascadeDataCollection under a lock on the
 * CascadeUpdater<T> type. IChanged and IDeleted hand the action to a CascadeUpdaterJob that runs
 * on a new background thread and posts work to each matching control with BeginInvoke. A control's
 * entries are removed when its handle is destroyed. A per-control timestamp table skips controls
 * that were already checked within the last second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using LawOfficeUserInterface.Templates;

namespace LawOfficeUserInterface.Helpers
{
    /// <summary>
    /// T must be an enum; the constraint cannot say so, so each public entry point checks at run
    /// time. Static fields of a generic class exist once per closed type, so each enum used as T
    /// has its own registry, lock object and throttle table.
    /// </summary>
    public class CascadeUpdater<T>
        where T : struct, IConvertible
    {
        #region Class structure

        /// <summary>
        /// One notification run: the caller fills Action, cascadeType, Id and Collection, then
        /// Start runs on its own thread. Relation and Sender are not read by Start.
        /// </summary>
        public class CascadeUpdaterJob
        {
            /// <summary>
            /// Maps a control's hash code to the Environment.TickCount of the last time a job
            /// checked it. It is shared by all jobs of the same T and guarded by a lock on the
            /// CascadeUpdaterJob type.
            /// </summary>
            public static Hashtable LastUpdatedControls;

            public CascadeItemAction Action;
            public CascadeItemRelation Relation;
            public IRefresh Sender;
            public T cascadeType;
            private CascadeItem[] CurrentItens;

            static CascadeUpdaterJob()
            {
                LastUpdatedControls = new Hashtable();
            }

            /// <summary>
            /// Throttle check that also records the current tick. A control seen for the first time
            /// passes. After that it passes only if more than 1000 ms have gone by since the last
            /// check. The stored tick is renewed even when the check fails, so controls checked
            /// again and again keep being skipped.
            /// </summary>
            private bool HaveToRefresh(Control control)
            {
                lock (typeof(CascadeUpdaterJob))
                {
                    int hc = control.GetHashCode();

                    object timeTickObj = LastUpdatedControls[hc];
                    if (timeTickObj != null)
                    {
                        LastUpdatedControls[hc] = Environment.TickCount;
                        int timeTick = (int)timeTickObj;

                        // Example: the previous check stored 5000 and now is 5800, so 800 is not
                        // over 1000 and the control is skipped, with 5800 stored. At 6900 the
                        // difference is 1100 and the control refreshes.
                        if (Environment.TickCount - timeTick > 1000)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        LastUpdatedControls.Add(hc, Environment.TickCount);
                        return true;
                    }
                }
            }

            /// <summary>
            /// The registry to read from; PreWork sets it to the shared static collection.
            /// </summary>
            public CascadeDataCollection Collection;

            /// <summary>
            /// The record id that changed or was deleted; it is matched against each item's Id
            /// list.
            /// </summary>
            public int Id;

            /// <summary>
            /// Waits half a second, copies the items registered for cascadeType, then handles each
            /// one by Action. Change refreshes matching views. Delete closes or clears the previews
            /// showing the deleted record and refreshes views registered for every id.
            /// </summary>
            public void Start()
            {
                // Registrations made during this half second are included in the snapshot taken
                // below.
                Thread.Sleep(500);

                // Takes a snapshot array, under the registry's lock, so registrations added or
                // removed while this thread runs do not break the loops.
                lock (typeof(CascadeUpdater<T>))
                    CurrentItens = Collection.Get(cascadeType);
                string infoDebug = "";
                try
                {
                    if (Action == CascadeItemAction.Change)
                    {
                        // Get returns null when no control has registered for this type.
                        if (CurrentItens != null
                            && CurrentItens.Length > 0)
                        {
                            foreach (var item in CurrentItens)
                            {
                                Control control = (Control)item.Sender;

                                if (!HaveToRefresh(control)) continue;

                                if (!control.IsDisposed)
                                {
                                    infoDebug = string.Format("Action: {0} | Relation: {1} | Item: {2} | Hashcode: {3}",
                                        Action, item.Relation, item.Sender, item.GetHashCode());
                                    // IHave items always pass this check. IAm items pass only when
                                    // the control has a parent that is not named
                                    // uiPanPreviewContainer.
                                    if (item.Relation == CascadeItemRelation.IHave
                                        || (control.Parent != null
                                        && control.Parent.Name != "uiPanPreviewContainer"))
                                    {
                                        // Items registered with no ids have AlwaysAffected set and
                                        // match any id. Otherwise the changed id must be in the
                                        // item's list. RefreshView then receives the type, the
                                        // action, the item's relation and the id.
                                        if (item.AlwaysAffected
                                            || item.Id.Contains(Id))
                                        {
                                            try
                                            {
                                                if (!control.IsDisposed)
                                                {
                                                    // invoking needed to avoid deadlocks when dealing with threads
                                                    control.BeginInvoke(
                                                        new RefreshViewDelegate<T>(item.Sender.RefreshView<T>),
                                                            new object[] { cascadeType, Action, item.Relation, Id });
                                                }
                                            }
                                            catch (InvalidOperationException) { } // can be ignored
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Delete path: the same throttle and parent checks as for Change, but with
                        // no IsDisposed test.
                        if (CurrentItens != null
                            && CurrentItens.Length > 0)
                        {
                            foreach (var item in CurrentItens)
                            {
                                var control = (Control)item.Sender;

                                if (!HaveToRefresh(control)) continue;

                                infoDebug = string.Format("Action: {0} | Relation: {1} | Item: {2}",
                                    Action, item.Relation, item.Sender);

                                if (item.Relation == CascadeItemRelation.IHave
                                    || (control.Parent != null
                                    && control.Parent.Name != "uiPanPreviewContainer"))
                                {
                                    // An IAm item holding the deleted id is the display of that
                                    // record itself, so it is removed instead of refreshed.
                                    if (item.Id.Contains(Id)
                                        && item.Relation == CascadeItemRelation.IAm)
                                    {
                                        // The exact type Form is tested, not derived types. If it
                                        // matches, the whole host form is closed; otherwise the
                                        // enclosing ViewTemplate's Preview is set to null on the
                                        // control's UI thread.
                                        try
                                        {
                                            // let's test if we're inside a preview
                                            if (control.Parent.GetType() == typeof(Form))
                                            {
                                                var form = (Form)control.Parent;
                                                form.BeginInvoke((MethodInvoker)form.Close);
                                            }
                                            else
                                            {
                                                control.BeginInvoke((MethodInvoker)(() => ((ViewTemplate)((TORMETO.Framework.Windows.Forms.UserControlBase)control).GetNextParent(typeof(ViewTemplate))).Preview = null));
                                            }
                                        }
                                        catch (InvalidOperationException) { } // can be ignored
                                    }
                                    else if (item.AlwaysAffected)
                                    {
                                        // Only AlwaysAffected items are refreshed on delete. IHave
                                        // items registered with specific ids get no call here.
                                        try
                                        {
                                            control.BeginInvoke(
                                                new RefreshViewDelegate<T>(item.Sender.RefreshView<T>),
                                                    new object[] { cascadeType, Action, item.Relation, Id });
                                        }
                                        catch (InvalidOperationException) { } // can be ignored
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any failure in the loops is rethrown on this background thread, with the
                    // debug text of the last item formatted before the failure.
                    throw new Exception("Exceção no CascadeUpdater: " + infoDebug, e);
                }
            }
        }

        /// <summary>
        /// Two-level map: enum value, then (control, relation) pair, to the item. A control can
        /// hold one IAm and one IHave entry per type. It has no locking of its own; callers lock on
        /// CascadeUpdater&lt;T&gt;.
        /// </summary>
        public class CascadeDataCollection : Dictionary<T, Dictionary<KeyValuePair<Control, CascadeItemRelation>, CascadeItem>>
        {
            public void Add(IRefresh sender, T type, CascadeItemRelation relation, int[] ids)
            {
                // Removes the existing entry for this control and relation first, so registering
                // again replaces the earlier ids instead of adding to them.
                CleanBySender((Control)sender, type, relation);

                if (ContainsKey(type))
                {
                    var dic = this[type];
                    var keyPair = new KeyValuePair<Control, CascadeItemRelation>((Control)sender, relation);
                    bool found = dic.ContainsKey(keyPair);
                    // Null ids are passed to the constructor here and ids are added below, so both
                    // branches of Add end up with the same item shape.
                    var item = found ? dic[keyPair] : new CascadeItem(sender, relation, null);

                    if (ids != null
                        && ids.Length > 0)
                    {
                        item.Id.AddRange(ids);
                    }
                    else
                    {
                        // An empty or null id list means the control cares about every id of this
                        // type.
                        item.AlwaysAffected = true;
                    }

                    if (!found)
                        dic.Add(keyPair, item);
                }
                else
                {
                    this[type] = new Dictionary<KeyValuePair<Control, CascadeItemRelation>, CascadeItem>();

                    if (ids != null
                        && ids.Length > 0)
                    {
                        this[type].Add(new KeyValuePair<Control, CascadeItemRelation>((Control)sender, relation),
                            new CascadeItem(sender, relation, ids));
                    }
                    else
                    {
                        this[type].Add(new KeyValuePair<Control, CascadeItemRelation>((Control)sender, relation),
                            new CascadeItem(sender, relation, null) { AlwaysAffected = true });
                    }
                }
            }

            /// <summary>
            /// Returns a new array of the items, so callers can loop over it while the dictionary
            /// changes. Returns null for a type that was never registered.
            /// </summary>
            public CascadeItem[] Get(T type)
            {
                if (ContainsKey(type))
                {
                    return this[type].Values.ToArray();
                }

                return null;
            }

            /// <summary>
            /// Removes this control's entry for one type and relation. The matching keys are copied
            /// with ToList first because a Dictionary cannot be changed while it is being
            /// enumerated.
            /// </summary>
            public void CleanBySender(Control sender, T itemType, CascadeItemRelation relation)
            {
                if (ContainsKey(itemType))
                {
                    var list = this[itemType];
                    this[itemType]
                        .Where(where_item => where_item.Key.Key == sender && where_item.Key.Value == relation)
                        .ToList().ForEach(remove_item =>
                        {
                            list.Remove(remove_item.Key);
                        });
                }
            }

            /// <summary>
            /// Removes every entry of a control across all types, for example when its handle is
            /// destroyed. Matching keys are collected per type before any removal, for the same
            /// enumeration reason. Type dictionaries that become empty stay in the map.
            /// </summary>
            public void CleanAllBySender(Control sender)
            {
                List<CascadeTypeKeys<T, KeyValuePair<Control, CascadeItemRelation>[]>> selected = this.
                    Where(where_item => where_item.Value.Keys.Any(w => w.Key == sender))
                    .Select(s => new CascadeTypeKeys<T, KeyValuePair<Control, CascadeItemRelation>[]>(s.Key, s.Value.Keys.Where(w => w.Key == sender).ToArray())).ToList();

                while (selected.Count > 0)
                {
                    CascadeTypeKeys<T, KeyValuePair<Control, CascadeItemRelation>[]> item = selected[0];
                    foreach (var rem_item in item.Keys)
                    {
                        if (rem_item.Key == sender)
                        {
                            this[item.Cascade].Remove(rem_item);
                        }
                    }
                    selected.RemoveAt(0);
                }

            }
        }

        /// <summary>
        /// Immutable triple whose properties can only be set through the constructor.
        /// </summary>
        [Serializable()]
        private struct CascadeIndexPair<TKey, TValue, TType>
        {
            public TKey Key { get; private set; }
            public TValue Value { get; private set; }
            public TType Type { get; private set; }

            public CascadeIndexPair(TKey key, TValue value, TType type)
                : this()
            {
                this.Key = key;
                this.Value = value;
                this.Type = type;
            }
        }

        /// <summary>
        /// One registration: the control, its relation and the ids it is tied to. An empty Id list
        /// together with AlwaysAffected = true means "any id"; the DefaultValue attribute is
        /// metadata only.
        /// </summary>
        public class CascadeItem
        {
            [System.ComponentModel.DefaultValue(false)]
            public bool AlwaysAffected { get; set; }
            public List<int> Id;
            public IRefresh Sender;
            public CascadeItemRelation Relation;

            public CascadeItem(IRefresh sender, CascadeItemRelation relation, int[] id)
            {
                Sender = sender;
                Relation = relation;
                Id = new List<int>();

                if (id != null
                    && id.Length > 0)
                {
                    Id.AddRange(id);
                }
            }

            /// <summary>
            /// Wraps a single id in a one-element array.
            /// </summary>
            public CascadeItem(IRefresh sender, CascadeItemRelation relation, int id)
                : this(sender, relation, new[] { id })
            { }
        }

        /// <summary>
        /// The registry shared by every job of this T; it is created in the static constructor.
        /// </summary>
        static CascadeDataCollection _collection = null;

        #endregion

        /// <summary>
        /// Enum values that convert to int.MinValue act as "no cascade" and are ignored by every
        /// public entry point.
        /// </summary>
        static readonly int cascadeNone = int.MinValue;

        static CascadeUpdater()
        {
            _collection = new CascadeDataCollection();
        }
        /// <summary>
        /// Marca um control como um sender de um relacionamento.
        /// </summary>
        /// <param name="sender">Object tratado como IRefresh já que não damos herança a nenhum Control específico.</param>
        /// <param name="type">Tipo de cascade</param>
        /// <param name="id">Id o qual este sender depende.</param>
        public static void IAm(IRefresh sender, T type, int id)
        {
            // A non-enum T or the int.MinValue value turns the call into a no-op.
            if (!CheckIsEnum<T>())
                return;
            if (Convert.ToInt32(type) == cascadeNone)
                return;

            lock (typeof(CascadeUpdater<T>))
            {
                _collection.Add(sender, type, CascadeItemRelation.IAm, new[] { id });
                Control control = (Control)sender;
                // Removing before adding keeps exactly one subscription, so the cleanup handler
                // runs once however many times the control registers. Delegates to the same static
                // method compare as equal.
                control.HandleDestroyed -= new EventHandler(CascadeUpdater_Disposed);
                control.HandleDestroyed += new EventHandler(CascadeUpdater_Disposed);
            }
        }
        /// <summary>
        /// Marca um control como interessado em todas as alterações de um determinado tipo (todas instâncias independente do id).
        /// </summary>
        /// <param name="sender">Object tratado como IRefresh já que não damos herança a nenhum Control específico.</param>
        /// <param name="type">Tipo de cascade</param>
        public static void IHave(IRefresh sender, T type)
        {
            // Passing null ids makes the entry AlwaysAffected.
            IHave(sender, type, null);
        }
        /// <summary>
        /// Marca um control como interessado nas alterações de um determinado tipo e dos ids passados.
        /// </summary>
        /// <param name="sender">Object tratado como IRefresh já que não damos herança a nenhum Control específico.</param>
        /// <param name="type">Tipo de cascade</param>
        /// <param name="ids">Ids o quais este interesse irá afetar.</param>
        public static void IHave(IRefresh sender, T type, int[] ids)
        {
            // The same guards as IAm.
            if (!CheckIsEnum<T>())
                return;

            if (Convert.ToInt32(type) == cascadeNone)
                return;

            lock (typeof(CascadeUpdater<T>))
            {
                _collection.Add(sender, type, CascadeItemRelation.IHave, ids);
                Control control = (Control)sender;
                control.HandleDestroyed -= new EventHandler(CascadeUpdater_Disposed);
                control.HandleDestroyed += new EventHandler(CascadeUpdater_Disposed);
            }
        }

        /// <summary>
        /// Starts a Change notification for the given id; it returns at once and the controls are
        /// updated later on their UI threads.
        /// </summary>
        public static void IChanged(T type, int id)
        {
            if (!CheckIsEnum<T>())
                return;
            if (Convert.ToInt32(type) == cascadeNone)
                return;

            // The lock covers only the creation of the job. The job thread takes this lock again
            // briefly to copy the items.
            lock (typeof(CascadeUpdater<T>))
            {
                PreWork(CascadeItemAction.Change, type, id);
            }
        }

        /// <summary>
        /// Starts a Delete notification; see the Delete path of CascadeUpdaterJob.Start.
        /// </summary>
        public static void IDeleted(T type, int id)
        {
            if (!CheckIsEnum<T>())
                return;
            if (Convert.ToInt32(type) == cascadeNone)
                return;

            lock (typeof(CascadeUpdater<T>))
            {
                PreWork(CascadeItemAction.Delete, type, id);
            }
        }

        /// <summary>
        /// Starts no thread when no type has ever been registered. Count counts types, so a type
        /// whose entries were all removed still counts.
        /// </summary>
        private static void PreWork(CascadeItemAction action, T type, int id)
        {
            if (_collection.Count > 0)
            {
                CascadeUpdaterJob job = new CascadeUpdaterJob();
                job.Action = action;
                job.cascadeType = type;
                job.Id = id;
                job.Collection = _collection;

                // A background thread, so pending notifications do not keep the process alive when
                // it exits.
                new Thread(job.Start)
                {
                    Name = string.Format("CascadeItemThread{0}", job.GetHashCode()),
                    IsBackground = true
                }.Start();
            }
        }

        /// <summary>
        /// Runs when a registered control's handle is destroyed. It removes the control's entries
        /// and its throttle timestamp.
        /// </summary>
        private static void CascadeUpdater_Disposed(object sender, EventArgs e)
        {
            lock (typeof(CascadeUpdater<T>))
            {
                // Takes the registry lock before the throttle lock. The job thread never holds
                // both at once, so the two cannot deadlock here.
                lock (typeof(CascadeUpdaterJob))
                {
                    _collection.CleanAllBySender((Control)sender);
                    CascadeUpdaterJob.LastUpdatedControls.Remove(sender.GetHashCode());
                }
            }
        }

        /// <summary>
        /// Run-time check that stands in for an enum constraint.
        /// </summary>
        private static bool CheckIsEnum<TEnum>()
            where TEnum : struct, IConvertible
        {
            if (!typeof(TEnum).IsEnum)
            {
                return false;
            }

            return true;
        }
    }
}
