using System.Collections;
using UnityEngine;
using plyBloxKit;

namespace CustomBlox
{
	/// <summary>
	/// Counts down on the blox's object: the "[Timer]id" events run at once with the given count,
	/// then once a second with one less, down to 0.
	/// </summary>
	[plyBlock("Custom", "Time", "Start Timer", BlockType.Action,
		ShowName = "Start Timer",
		Description = "Starts a timer that counts down by one each second to 0. Each count runs the events [Timer]id of this blox, with the count in countDown.")]
	public class StartTimer : plyBlock
	{
		[plyBlockField("id", ShowName = true, ShowValue = true, DefaultObject = typeof(String_Value), SubName = "Timer id - String", Description = "The name of the [Timer] events without \"[Timer]\".")]
		public String_Value id;

		[plyBlockField("seconds", ShowName = true, ShowValue = true, DefaultObject = typeof(Int_Value), SubName = "Seconds - Int", Description = "The count the timer starts from.")]
		public Int_Value seconds;

		public override BlockReturn Run(BlockReturn param)
		{
			owningBlox.StartCoroutine(CountDown(owningBlox.GetComponent<TimeHandler>(), id.RunAndGetString(), seconds.RunAndGetInt()));
			return param;
		}

		IEnumerator CountDown(TimeHandler handler, string timer, int count)
		{
			handler.OnCountDown(timer, count);
			while (count > 0)
			{
				yield return new WaitForSeconds(1f);
				handler.OnCountDown(timer, --count);
			}
		}
	}
}
