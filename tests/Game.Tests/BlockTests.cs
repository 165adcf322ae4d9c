// Blocks run as a graph runs them: a plyBlox with an event holding the blocks, fired; plus the vibrate block.
using System.Collections.Generic;
using PhotonBlox;
using plyBloxKit;
using UnityEngine;
using Xunit;
using static Game.Tests.Values;

namespace Game.Tests
{
	/// <summary>
	/// Each fact builds its objects in code, fires them through a blox and asserts on the results.
	/// Blocks read their own fields or the object the blox sits on.
	/// </summary>
	public class BlockTests
	{
		/// <summary>
		/// xUnit makes a new instance of the class for every fact, so Engine.Reset runs before each
		/// fact. Objects made by an earlier fact do not leak into a later one.
		/// </summary>
		public BlockTests() { Engine.Reset(); }

		// Records each run of its event, with the temporary variable `var` when set.
		internal class Mark : plyBlock
		{
			/// <summary>
			/// Name of the temp var to read when the block runs. Left null, each run records a null
			/// entry, so the run count alone is observable.
			/// </summary>
			public string var;
			public List<object> got = new List<object>();
			/// <summary>
			/// Returning param unchanged lets the event go on to its next block. That is how a Mark
			/// placed after another block shows whether that block let the event continue.
			/// </summary>
			public override BlockReturn Run(BlockReturn param) { got.Add(var == null ? null : owningEvent.GetTempVarValue(var)); return param; }
		}

		/// <summary>
		/// The event type is a type parameter so that event subclasses can be built as well as a
		/// plain plyEvent. Blocks run in the order given.
		/// </summary>
		internal static T Ev<T>(params plyBlock[] blocks) where T : plyEvent, new() { T e = new T(); e.blocks.AddRange(blocks); return e; }
		internal static plyEvent Ev(string name, params plyBlock[] blocks) { plyEvent e = Ev<plyEvent>(blocks); e.name = name; return e; }

		// A blox (the object's own, if it has one) with these events, started as a scene starts it.
		internal static plyBlox Blox(GameObject go, params plyEvent[] events)
		{
			plyBlox b = go.GetComponent<plyBlox>();
			// An object that already has a blox gets the events added to it; otherwise
			// CharacterTests.Blox creates and loads one.
			if (b) foreach (plyEvent e in events) b.AddEvent(e);
			else b = CharacterTests.Blox(go, events);
			// One engine step starts the blox, so its events can be triggered straight after this
			// returns.
			Engine.Step();
			return b;
		}
		internal static plyBlox Blox(params plyEvent[] events) { return Blox(new GameObject("Blox"), events); }
		/// <summary>
		/// Wraps the blocks in one event named "Go" and triggers it at once. Callers inspect the
		/// blocks' values right after the call.
		/// </summary>
		internal static plyBlox Fire(GameObject go, params plyBlock[] blocks) { plyBlox b = Blox(go, Ev("Go", blocks)); b.TriggerEvent("Go"); return b; }
		internal static plyBlox Fire(params plyBlock[] blocks) { return Fire(new GameObject("Blox"), blocks); }
		/// <summary>
		/// Some blocks need a PhotonView on their object; this one gets view id 1001.
		/// </summary>
		internal static GameObject View() { GameObject go = new GameObject("Blox"); go.AddComponent<PhotonView>().viewID = 1001; return go; }

		// The vibrate block in the menu: the settings toggle decides whether the phone vibrates.
		[Fact]
		public void VibrateBlockFollowsTheVibrationSetting()
		{
			Play.Start("menu");
			int count = Vibration.count;
			// The first click makes the next block run leave the vibration count unchanged.
			Play.Do("click UI/Settings/VibraToggle");
			Fire(new VibrationBlock { times = I(120) });
			Assert.Equal(count, Vibration.count);
			// After the second click the same block vibrates once, and the recorded duration
			// equals its times value of 120.
			Play.Do("click UI/Settings/VibraToggle");
			Fire(new VibrationBlock { times = I(120) });
			Assert.Equal((count + 1, 120L), (Vibration.count, Vibration.lastMilliseconds));
		}

		[Fact]
		public void RootBlocksComputeColoursCurveAnglesFindObjectsAndTriggerEvents()
		{
			// Found by name by the FindObject block below.
			new GameObject("Target");
			var parse = new ColorUtilityParseHtmlString { color = S("FF0000") };
			var html = new ColorUtilityToHtmlStringRGB { color = new Color_Value { value = new Color(0f, 1f, 0f, 0.5f) } };
			var curve = new Curve_Block { v_in = I(5000) };
			var signed = new AngleSigned_Block { v1 = V(Vector3.forward), v2 = V(Vector3.right) };
			var full = new Angle360_Block { v1 = V(Vector3.forward), v2 = V(new Vector3(-1, 0, 0)) };
			var find = new FindObject { go = S("Target") };
			// With no object named, the block yields the blox's own object, as asserted further
			// down.
			var self = new FindObject();
			plyBlox fired = Fire(parse, html, curve, signed, full, find, self);
			// "FF0000" parses to red. A green with alpha 0.5 writes as "00FF00" because only RGB
			// is written. The curve maps 5000 to 3.
			Assert.Equal((Color.red, "00FF00", 3f), (parse.value, html.value, curve.value));
			// From forward to right is +90 degrees signed. From forward to -x is 270 in the 0–360
			// block.
			Assert.Equal(90f, signed.value, 3);
			Assert.Equal(270f, full.value, 3);
			Assert.Equal("Target", ((GameObject)find.value).name);
			Assert.Same(fired.gameObject, self.value);
			var param2 = new Mark { var = "param2" };
			plyBlox b = Blox(Ev("Hit", param2));
			// The trigger is added after the blox has started, so a step is needed before it
			// fires. Its vars a=1 and b="two" reach the event as temp vars.
			BloxCustomEventTrigger trigger = b.gameObject.AddComponent<BloxCustomEventTrigger>();
			trigger.eventName = "Hit";
			trigger.vars.Add(new plyVar("a", 1));
			trigger.vars.Add(new plyVar("b", "two"));
			Engine.Step();
			trigger.TriggerEvent();
			// The temp var "param2" holds the trigger's second var, "two".
			Assert.Equal("two", param2.got[0]);
		}

		// A block whose needed field is empty or names nothing ends its event (the next block never runs).
		[Fact]
		public void BlocksWithAnEmptyOrUnknownFieldEndTheirEvent()
		{
			// An offline room gives PhotonNetwork a local player and room whose properties are
			// checked at the end.
			PhotonNetwork.offlineMode = true;
			PhotonNetwork.CreateRoom("R", null, null);
			plyBlock[] blocks =
			{
				new Curve_Block(), new AngleSigned_Block(), new Angle360_Block(), new PhotonSetPlayerName(), new PhotonAutoSyncScene(),
				new PhotonLoadLevelByName(), new PhotonSerializeSend(), new PhotonInstantiate(), new PhotonCreateHashtable { name = S("") },
				new PhotonGetHashtable { name = S("h") }, new PhotonSetPlayerProperty { prop = S("") }, new PhotonAddPlayerProperty { propValue = I(1) },
				new PhotonSetRoomProperty(), new PhotonAddRoomProperty { propValue = I(1) }, new PhotonGetPlayerProperty { key = S("") },
				new PhotonGetRoomProperty { key = S("none") }, new PhotonHasPlayerProperty(), new PhotonRoomHasProperty(), new PhotonRPC { method = S("") },
				new PhotonRPCBlox(), new PhotonRPCList { view = G(new GameObject("No view")), method = S("Ping") }, new PhotonGetTagObject(), new PhotonGetTagObjectById { id = I(7) }, new PhotonGetTagObjectFromPlayer()
			};
			// Each block gets a fresh object with a view and its own Mark. A block that failed to
			// stop the event would let its Mark record a run.
			foreach (plyBlock block in blocks)
			{
				var after = new Mark();
				Fire(View(), block, after);
				// The message is the block's type name, so a failure names the block that let the
				// event go on.
				Assert.True(after.got.Count == 0, block.GetType().Name);
			}
			// None of the rejected property blocks may have written anything to the player or the
			// room.
			Assert.Empty(PhotonNetwork.player.CustomProperties);
			Assert.Empty(PhotonNetwork.room.CustomProperties);
		}
	}
}
