/*
 * Holds the mutable state of one collection run: search inputs, paging position, run flags, the
 * shared settings object, collected leads and logs, id lists and insert, update and ignore
 * counters. The constructor gives every member a starting value, so no list is null on a new
 * instance. SetData later swaps in whole result and log lists and refreshes LastUpdate.
 */
#nullable disable
using System;
using System.Collections.Generic;

namespace Obsalin
{
    public class AppSession
    {
        public string Code
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public string LastProcess
        {
            get;
            set;
        }

        public string SearchKeyword
        {
            get;
            set;
        }

        public string Category
        {
            get;
            set;
        }

        public int TargetLimit
        {
            get;
            set;
        }

        public bool IsDebug
        {
            get;
            set;
        }

        public bool IsLoadImage
        {
            get;
            set;
        }

        public int Page
        {
            get;
            set;
        }

        public int ScrollKe
        {
            get;
            set;
        }

        public bool IsProcessing
        {
            get;
            set;
        }

        public bool IsStopScroll
        {
            get;
            set;
        }

        /// <summary>
        /// Stored exactly as passed to the constructor, so several sessions built with one settings
        /// object share it.
        /// </summary>
        public AppSettings Cfg
        {
            get;
            set;
        }

        public List<LeadTarget> Targets
        {
            get;
            set;
        }

        public List<Lead> Results
        {
            get;
            set;
        }

        public List<Log> Logs
        {
            get;
            set;
        }

        public List<string> ListIds
        {
            get;
            set;
        }

        public List<string> ListIdsStr
        {
            get;
            set;
        }

        public int JmlInsert
        {
            get;
            set;
        }

        public int JmlUpdate
        {
            get;
            set;
        }

        public int JmlIgnored
        {
            get;
            set;
        }

        public DateTime LastUpdate
        {
            get;
            set;
        }

        /// <summary>
        /// Page and ScrollKe start at 1 rather than 0, TargetLimit defaults to 10, and LastUpdate
        /// is taken in UTC, so any display of it must convert to local time.
        /// </summary>
        public AppSession(string code, string name, AppSettings cfg)
        {
            Code = code;
            Name = name;
            LastProcess = "";
            SearchKeyword = "";
            Category = "";
            TargetLimit = 10;
            IsDebug = false;
            IsLoadImage = false;
            Page = 1;
            ScrollKe = 1;
            IsProcessing = false;
            IsStopScroll = false;
            Cfg = cfg;
            Targets = new List<LeadTarget>();
            Results = new List<Lead>();
            Logs = new List<Log>();
            ListIds = new List<string>();
            ListIdsStr = new List<string>();
            JmlInsert = 0;
            JmlUpdate = 0;
            JmlIgnored = 0;
            LastUpdate = DateTime.UtcNow;
        }

        /// <summary>
        /// Assigns the given list references instead of copying their items, so later changes the
        /// caller makes to those lists show here. Counters and id lists are left unchanged, and a
        /// null argument leaves that property null.
        /// </summary>
        public void SetData(List<Lead> results, List<Log> logs)
        {
            Results = results;
            Logs = logs;
            LastUpdate = DateTime.UtcNow;
        }
    }
}
