/*
 * Holds a channel name and key, both set by the constructor and changeable through properties.
 */
namespace ixvetix
{
    public class Channels
    {
        protected string channelName;
        protected string channelKey;

        public string ChannelName
        {
            get { return channelName;}
            set { channelName = value; }
        }

        public string ChannelKey
        {
            get { return channelKey; }
            set { channelKey = value; }
        }
        public Channels(string channelName, string channelKey)
        {
            this.channelName = channelName;
            this.channelKey = channelKey;
        }

        /// <summary>
        /// Gives the name without the key, so any text built from this object never shows the key.
        /// </summary>
        public override string ToString()
        {
            return channelName;
        }
    }
}
