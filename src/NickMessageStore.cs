/*
 * Pairs a nickname with a collection of messages, both left null by the constructor until set
 * through their properties. The nested class carries one message string and declares a two-value
 * message kind enum.
 */
using System.Collections;

namespace ixvetix
{
    public class NickMessageStore
    {
        protected string nickName;
        /// <summary>
        /// Non-generic, so items come back as object and callers must cast them.
        /// </summary>
        protected ICollection messages;

        public ICollection Messages
        {
            get { return this.messages; }
            set { this.messages = value; }
        }

        public string NickName
        {
            get { return this.nickName; }
            set { this.nickName = value; }
        }
        public NickMessageStore()
        {
        }

        public class MessageStoreTypes
        {
            public enum MessageTypes
            {

                PRIVMSG, NOTICE
            }



            protected string messageData;

            public string MessageData
            {
                get { return this.messageData; }
                set { this.messageData = value; }
            }

            public MessageStoreTypes()
            {
            }
        }
    }
}
