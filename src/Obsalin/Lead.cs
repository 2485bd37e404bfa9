/*
 * A collected lead, an ad link still to be read, and one step of a run's log.
 */
#nullable disable
using System;

namespace Obsalin
{
    public class Lead
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public string Url { get; set; }
    }

    public class LeadTarget
    {
        public string Id { get; set; }
        public string Url { get; set; }
    }

    public class Log
    {
        public DateTime Time { get; set; } = DateTime.Now;
        public string Message { get; set; }

        public override string ToString()
        {
            return Time.ToString("HH:mm:ss ") + Message;
        }
    }
}
