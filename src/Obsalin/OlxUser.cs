/*
 * Wraps a marketplace user reply, whose payload sits under data.
 */
#nullable disable

namespace Obsalin
{
    public class OlxUser
    {
        public OlxUserData data
        {
            get;
            set;
        }
    }

    public class OlxUserData
    {
    }
}
