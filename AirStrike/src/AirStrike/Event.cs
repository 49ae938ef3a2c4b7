/*
 * Abstract base for events, holding a name that is set at construction and read-only afterward.
 */
namespace AirStrike
{
    public abstract class Event
    {
        string name;

        public Event(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get
            {
                return name;
            }
        }
        
    }
}
