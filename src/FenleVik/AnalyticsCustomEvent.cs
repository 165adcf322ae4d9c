/*
 * Block that sends a Unity Analytics custom event whose parameters come from a Dictionary stored
 * in a plyBlox variable. Run reads the dictionary name and looks for a temp variable on the owning
 * event first, then for a local variable on the owning blox, so a temp with the same name wins.
 * Only a Dictionary<string, object> is accepted; anything else, or no variable at all, makes Run
 * return Error without sending.
 */
using UnityEngine;
using UnityEngine.Analytics;
using plyBloxKit;

namespace FenleVik
{
    [plyBlock("Dordafen Games", "Analytics", "Custom Event", BlockType.Void,
              ShowName     = "Track Custom",
              Description  = "Tracks a custom event."
    )]
    public class AnalyticsCustomEvent:Bool_Value
    {
        [plyBlockField("event",
            ShowName    = false,
            ShowValue   = true,
            DefaultObject = typeof(String_Value),
            EmptyValueName = "-null-",
            Description = "The name of the event to track.")]
        public String_Value eventName;

        [plyBlockField("with dictionary",
                       ShowName       = true,
                       ShowValue      = true,
                       DefaultObject  = typeof(String_Value),
                       CustomValueStyle = plyBlockStyle.BoldLabel,
                       SubName        = "Dictionary",
                       EmptyValueName = "-False-",
                       Description    = "Data stored on a local or temp dictionary.")]
        public String_Value dictionary;

        public AnalyticsCustomEvent(){ }
        public override void Created()
        {
            // Both the event name and the dictionary name must be set for the block to be valid.
            blockIsValid = eventName != null && dictionary != null;
        }

        public override BlockReturn Run(BlockReturn param)
        {
            var dictName = dictionary.RunAndGetString();

            System.Collections.Generic.Dictionary<string, object> stats = null;
            if (owningEvent.TempVariableDefined(dictName))
            {
                stats = owningEvent.GetTempVarValue(dictName) as System.Collections.Generic.Dictionary<string, object>;
            }
            // The local lookup also runs when a temp variable of that name exists but does not
            // hold a Dictionary.
            if (stats == null && owningBlox.LocalVariableDefined(dictName))
            {
                stats = owningBlox.GetLocalVarValue(dictName) as System.Collections.Generic.Dictionary<string, object>;
            }            
            if (stats == null)
            {
                return BlockReturn.Error;
            }

            UnityEngine.Analytics.Analytics.CustomEvent(eventName.RunAndGetString(), stats);

            return BlockReturn.OK;
        }
    }
}
