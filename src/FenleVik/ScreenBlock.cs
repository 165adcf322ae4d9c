/*
 * Block that resolves a screen definition and returns its name. The screen comes either from the
 * name picked in the Screen Data selector or, when that is empty, from the string given in the
 * ident input, looked up through ScreenAsset.Get. Created settles which source applies. Run does
 * the lookup only while no screen is held, and clears it afterwards unless caching is on.
 */
using UnityEngine;
using plyBloxKit;
using plyGame;

namespace FenleVik
{
	[plyBlockAttribute("LorvaLin", "UI", "Screen", BlockType.BlockCode, Order = 6,
		ReturnValueString = "Return - String",
		ReturnValueType = typeof(String_Value),
		CustomStyle = "plyBlox_VarYellowDark",
		Description = "Returns a reference to defined Screen.")]
    public class ScreenBlock : String_Value
    {
		[plyBlockField("Screen:", ShowName = true, ShowValue = true,
			ShowIfTargetFieldInvalid = "skillNfo",
			Description = "You can either select the Screen from a list or choose to identify it by its Name. Choose 'none' from the list to use the ident method and then add a String block in the provided space so that you can enter the ident.")]
        public String_Value ident;

        [plyBlockField("Cache target",
            Description = "Tell plyBlox if it can cache a reference to the Event, if you know it will not change, improving performance a little. This is done either way when the skill was selected from a list.")]
        public bool cacheTarget;
        /// <summary>
        /// Screen found by the last lookup; reused only while cacheTarget is true.
        /// </summary>
        ScreenData screen;
        /// <summary>
        /// Selected screen; a non-empty Name here takes priority over the ident input.
        /// </summary>
        [plyBlockField("Screen Data", CustomValueStyle = "plyBlox_BoldLabel")]
		public ScreenData skillNfo      = new ScreenData();

        public override void Created()
        {
            GameGlobal.Create();
            // With no selected name the ident input is required; if both are missing the block is
            // invalid.
            if (string.IsNullOrEmpty(skillNfo.Name))
            {
                if (ident == null)
                {
                    blockIsValid = false;
                    Log(LogType.Error, "Screen Name is not set.");
                    return;
                }
            }
            else
            {
                // A selected screen forces caching and discards the ident input, so Run always
                // uses the selection.
                cacheTarget = true;
                ident = null;
            }
        }
		
		public override BlockReturn Run(BlockReturn param)
		{
			if (screen==null)
			{
				if (ident!=null)
				{
					// use the hardcoaded string that was entered into a field
					screen = ScreenAsset.Get(ident.RunAndGetString());
					if (screen==null)
				{
						// ident is evaluated a second time to build the message.
						Log(LogType.Error, "The specified Screen is not defined: "+ident.RunAndGetString());
						return BlockReturn.Error;
					}
				}
				else
				{
					if (string.IsNullOrEmpty(skillNfo.Name))
					{
						Log(LogType.Error, "Screen Name is not set or it doesnt exist.");
						return BlockReturn.Error;
					}
					
					// use the name that is definned in the selection
					screen = ScreenAsset.Get(skillNfo.Name);
					if (screen==null)
					{
						Log(LogType.Error, "The Screen "+skillNfo.Name+" does not seem to be defined any longer.");
						return BlockReturn.Error;
					}
				}
			}
			
			// The returned string is the definition's own name, not the ident text that found it.
			value = screen.Name;
				
			if (!cacheTarget)
			{
				screen = null;
			}
			return BlockReturn.OK;
		}
	}
}
