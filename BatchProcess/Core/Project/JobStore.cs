/*
 * Holds one named job list: an ID, a name, a description and an array of job items whose order is
 * kept as given. The parameterless constructor gives only a fresh ID, and the full constructor
 * takes every value as passed. Clear resets the store for reuse with a new identity.
 */
using BatchProcess.Jobs;
using System;

namespace BatchProcess.Core.Project
{
    public class JobStore
    {
        private Guid mJobStoreID;
        private string mJobStoreName;
        private string mJobStoreDescription;
        private JobItem[] mJobItems;

        public JobStore()
        {
            // Only the ID is set here, so the name, description and items stay null until
            // assigned.
            mJobStoreID = Guid.NewGuid();
        }

        public JobStore(Guid id, string name, string description, JobItem[] jobItemsInOrder)
        {
            mJobStoreID = id;
            mJobStoreName = name;
            mJobStoreDescription = description;
            // The caller's array is kept as is, not copied, so later changes to it show through
            // JobItemsInOrder.
            mJobItems = jobItemsInOrder;
        }

        public Guid JobStoreID
        {
            get
            {
                return mJobStoreID;
            }

            set
            {
                mJobStoreID = value;
            }
        }

        public string JobStoreName
        {
            get
            {
                return mJobStoreName;
            }

            set
            {
                mJobStoreName = value;
            }
        }

        public string JobStoreDescription
        {
            get
            {
                return mJobStoreDescription;
            }

            set
            {
                mJobStoreDescription = value;
            }
        }

        public JobItem[] JobItemsInOrder
        {
            get
            {
                return mJobItems;
            }

            set
            {
                mJobItems = value;
            }
        }

        internal void Clear()
        {
            // A new ID is generated rather than kept, so anything saved after a Clear counts as a
            // different store. The strings become empty rather than null, unlike a newly
            // constructed store.
            mJobStoreID = Guid.NewGuid();
            mJobStoreName = string.Empty;
            mJobStoreDescription = string.Empty;
            mJobItems = null;
        }
    }
}
