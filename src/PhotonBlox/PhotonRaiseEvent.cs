/*
 * Sends a custom Photon event with optional content, a caching mode, reliability, webhook
 * forwarding and a receiver group. Run builds the RaiseEventOptions and evaluates the content
 * first, and raises the event only when the client is connected and ready. The local enums copy
 * Photon's EventCaching and ReceiverGroup values so they can be shown as block fields and cast
 * back. After a send, content that is a Photon Hashtable can be cleared.
 */
using System.Collections;
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox
{
    [plyBlock("Photon", "Photon Network", "Raise Event", Type = BlockType.MainAction, ShowName = "Raise", Order = 50, Description="Sends fully customizable events in a room. Events consist of at least an EventCode (0..199) and can have content.\n\n<b>Note:</b> You can listen to this events using the Photon>On Raise Event.")]
    public class PhotonRaiseEvent : plyBlock
    {

        [plyBlockField(ShowName=true, ShowValue=true, DefaultObject=typeof(PhotonRaiseEventBlock), Name="Event", Description="A byte identifying the type of event. You might want to use a code per action or to signal which content can be expected. Allowed: 0..199.", EmptyValueName="0")] 
        public Int_Value ev;

        /// <summary>
        /// Any value is passed through unchanged as the event content. Only a Photon Hashtable is
        /// affected by clearHash.
        /// </summary>
        [plyBlockField(ShowName = true, ShowValue = true, Name = "with content", SubName = "content", EmptyValueName="-null-")]
        public plyValue_Block content;

        [plyBlockField(ShowName=true, ShowValue=true, CustomValueStyle="plyBlox_BoldLabel", Name="caching", Description="Defines if the server should simply send the event, put it in the cache or remove events that are like this one.")] 
        public EventCachingEn caching = EventCachingEn.DoNotCache;

        /// <summary>
        /// Passed to RaiseEvent as the send flag. It is not part of RaiseEventOptions.
        /// </summary>
        [plyBlockField(ShowName = true, ShowValue = true, DefaultObject = typeof(bool), CustomValueStyle = "plyBlox_BoldLabel", Name = "reliable", SubName = "reliable",  EmptyValueName = "false", Description = "Makes sure this event reaches all players. It gets acknowledged, which requires bandwidth and it can't be skipped (might add lag in case of loss).")]
        public bool reliable = false;

        /// <summary>
        /// Copied unchanged into RaiseEventOptions.ForwardToWebhook.
        /// </summary>
        [plyBlockField(ShowName = true, ShowValue = true, DefaultObject = typeof(bool), CustomValueStyle = "plyBlox_BoldLabel", Name = "forward to Webhook",   EmptyValueName = "false", Description = "Events can be forwarded to Webhooks, which can evaluate and use the events to follow the game's state.")]
        public bool forward = false;

        [plyBlockField(ShowName = true, ShowValue = true, DefaultObject = typeof(bool), CustomValueStyle = "plyBlox_BoldLabel", Name = "clear HashTable",   EmptyValueName = "false", Description = "If true the HashTable will be cleared after the message is sent.")]
        public bool clearHash = false;

        [plyBlockField(ShowName=true, ShowValue=true, CustomValueStyle="plyBlox_BoldLabel", Name="to", Description="The group of targets and the way the RPC gets sent.")] 
        public ReceiverGroupEn receivers = ReceiverGroupEn.All;

        public override void Created()
        {
            blockIsValid = true;
        }

        public override void Initialise()
        {
        }

        
        public override BlockReturn Run(BlockReturn param)
        {
            //set the receivers for the event
            RaiseEventOptions sendOptions = new RaiseEventOptions();
            // The double cast goes through byte, so each EventCachingEn value has to fit in a byte
            // and match an EventCaching member.
            sendOptions.CachingOption = (EventCaching)(byte)caching;
            // The value is mapped back through byte in the same way, so it relies on
            // ReceiverGroupEn copying ReceiverGroup's values.
            sendOptions.Receivers = (ReceiverGroup)(byte)receivers;
            sendOptions.ForwardToWebhook = forward;
            

            // Content is evaluated even when the connection check below fails, so any side effects
            // of the content block still happen.
            object parameter = content == null ? null : content.RunAndGetValue();


            if (PhotonNetwork.connectedAndReady)
            {
                // An empty ev sends code 0. Codes above 255 wrap around, so 256 becomes 0;
                // Photon allows only 0..199.
                byte eventCode = ev == null ? (byte)0 : (byte)ev.RunAndGetInt();
                // The event is raised with the code, the content, the reliable flag and the
                // options built above.
                PhotonNetwork.RaiseEvent(eventCode, parameter, reliable, sendOptions);

                // Clearing happens only after RaiseEvent has been called and only for an ExitGames
                // Hashtable. It empties the same table the content block returned, so a table held
                // in a variable is empty for later readers too.
                if (clearHash == true)
                {
                    ExitGames.Client.Photon.Hashtable hash = parameter as ExitGames.Client.Photon.Hashtable;
                    if (hash != null)
                        hash.Clear();
                }
            }
            else
            {
                // Not being connected logs a warning and returns Error. PhotonJoinRoom, by
                // contrast, continues quietly.
                Debug.LogWarning("Cannot Raise this event since Photon is not connected and ready.");
                return BlockReturn.Error;
            }


            return BlockReturn.Continue;
        }


        /// <summary>
        /// Each member takes its value from the EventCaching member of the same name, so the cast
        /// in Run maps it back one to one.
        /// </summary>
        public enum EventCachingEn { DoNotCache = (int)EventCaching.DoNotCache, 
                    AddToRoomCache = (int)EventCaching.AddToRoomCache,
                    AddToRoomCacheGlobal = (int)EventCaching.AddToRoomCacheGlobal, 
                    RemoveFromRoomCache = (int)EventCaching.RemoveFromRoomCache,
                    RemoveFromRoomCacheForActorsLeft = (int)EventCaching.RemoveFromRoomCacheForActorsLeft
                    };

        /// <summary>
        /// Only three receiver groups are offered. Their values copy ReceiverGroup's so that the
        /// byte cast in Run restores them.
        /// </summary>
        public enum ReceiverGroupEn { Others = (int)ReceiverGroup.Others, All = (int)ReceiverGroup.All, MasterClient = (int)ReceiverGroup.MasterClient };
    }
}
