/*
 * Supplies groups and children to the help ExpandableListView. The constructor indexes the models
 * by SubHeading and copies the keys into an array whose index is the group position. Group views
 * show the key, and child views show the Heading of the model at that child position. Each group
 * is expanded as its header is drawn. GetGroup and GetChild return null, so the list works only
 * through positions.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using WeldeLia.Androids.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WeldeLia.Androids
{
    public class SupportExpandableListAdapter : BaseExpandableListAdapter
    {
        #region Constructor
        
        private readonly Activity context;
        /// <summary>
        /// Models are grouped by SubHeading and keep list order within a group. SubHeading must not
        /// be null, because Dictionary rejects null keys.
        /// </summary>
        private Dictionary<string, List<SupportModel>> indexedListItems;
        /// <summary>
        /// Group position N maps to keys[N], which then gives the group's children from
        /// indexedListItems.
        /// </summary>
        private string[] keys;
        public SupportExpandableListAdapter(Activity newContext, List<SupportModel> newList)
        {
            context = newContext;
            DataList = newList;
            indexedListItems = new Dictionary<string, List<SupportModel>>();

            foreach (var item in newList)
            {
                if (indexedListItems.ContainsKey(item.SubHeading))
                    indexedListItems[item.SubHeading].Add(item);
                else
                    indexedListItems.Add(item.SubHeading, new List<SupportModel> { item });
            }

            // For example, subheadings A, B, A give keys of length 2, with group 0 holding two
            // children.
            keys = indexedListItems.Keys.ToArray();
        }

        protected List<SupportModel> DataList { get; set; }
        #endregion

        #region Override function
        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            // Reuses a recycled header view when the list offers one, and inflates a new one only
            // when it does not.
            View view = convertView;
            if (view == null)
                view = context.LayoutInflater.Inflate(Resource.Layout.layout_expand_parent_item, null);
            view.FindViewById<TextView>(Resource.Id.tvNameItemParent).Text = keys[groupPosition];
            // Every group expands as soon as its header is drawn, so collapsing a heading reopens
            // it on the next redraw.
            // The parent list is only borrowed here, so it is not disposed.
            ExpandableListView expandableListView = (ExpandableListView)parent;
            expandableListView.ExpandGroup(groupPosition);
            return view;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {

            View view = convertView;
            if (view == null)
                view = context.LayoutInflater.Inflate(Resource.Layout.layout_expand_child_item, null);

            // Looks up the group's subheading, then the model at the child position within that
            // group.
            view.FindViewById<TextView>(Resource.Id.tvNameItemChild).Text = indexedListItems[keys[groupPosition]][childPosition].Heading;

            return view;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            // A null or empty index reports one child. Otherwise the count is the number of models
            // sharing that group's subheading.
            if (indexedListItems == null || indexedListItems.Count == 0)
                return 1;
            else
                return indexedListItems[keys[groupPosition]].Count;
        }

        public override int GroupCount
        {
            // One group per distinct SubHeading.
            get { return keys.Length; }
        }

        private void GetChildViewHelper(int groupPosition, int childPosition, out string id, out string value)
        {
            char letter = Convert.ToChar(65 + groupPosition);
            var items = DataList.FindAll(model => model.Id[0].Equals(letter));

            id = items[childPosition].Id;
            value = items[childPosition].Value;
        }
                
        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            return null;
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            // Ids are the positions themselves. The index is built once in the constructor, so
            // they match the stable-ids claim below.
            return childPosition;
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return null;
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            // Every child accepts taps.
            return true;
        }

        public override bool HasStableIds
        {
            get { return true; }
        }

        #endregion
    }
}
