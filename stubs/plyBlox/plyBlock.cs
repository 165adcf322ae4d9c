// Stand-in for plyBlox (plyBloxKit) blocks: plyBlock, the *_Value blocks, block/field attributes, BlockType, BlockReturn.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace plyBloxKit
{
	// Error-like values (Error, Stop, Break, Fail, ParameterError, NoTarget) end the event run.
	public enum BlockReturn { OK, Continue, Normal, Success, True, Error, Stop, Break, Fail, ParameterError, NoTarget, ERROR = Error, CONTINUE = Continue }

	public enum BlockType { Action, BlockCode, BlockCondition, Command, Condition, DATA, Event, FLOWCONTROL, MainAction, Math, Value, Variable, Void }

	public interface IBlockValidate
	{
		bool IsValid();
	}

	public static class plyBlockStyle
	{
		public const string BoldLabel = "plyBlox_BoldLabel";
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class plyBlockAttribute : Attribute
	{
		public string Category, SubCategory, Name, ShowName, Description, ReturnValueString, CustomStyle;
		public BlockType blockType;
		public BlockType Type { get { return blockType; } set { blockType = value; } }
		public Type ReturnValueType;
		public int Order;
		public string ShowIcon;
		public plyBlockAttribute(string category, string subCategory, string name) { Category = category; SubCategory = subCategory; Name = name; }
		public plyBlockAttribute(string category, string subCategory, string name, BlockType type) : this(category, subCategory, name) { blockType = type; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class plyBlockFieldAttribute : Attribute
	{
		public string Name, Description, EmptyValueName, ShowAfterField, SubName, CustomValueStyle, ShowIfTargetFieldInvalid;
		public bool ShowName, ShowValue;
		public Type DefaultObject;
		public plyBlockFieldAttribute() { }
		public plyBlockFieldAttribute(string name) { Name = name; }
	}

	// A block of an event graph; plyBlox sets owningBlox/owningEvent, then calls Created and Initialise.
	[Serializable]
	public class plyBlock
	{
		public bool blockIsValid = true;
		public bool stopAllOnError;
		public plyBlox owningBlox;
		public plyEvent owningEvent;
		public virtual void Created() { }
		public virtual void Initialise() { }
		public virtual BlockReturn Run(BlockReturn param) { return param; }
		public void Log(LogType type, string msg)
		{
			msg = "[plyBlox] " + GetType().Name + (owningEvent != null ? " in " + owningEvent.name : "") + ": " + msg;
			if (type == LogType.Warning) Debug.LogWarning(msg);
			else if (type == LogType.Log) Debug.Log(msg);
			else Debug.LogError(msg);
		}
		// The fields of this block that hold a nested block.
		internal IEnumerable<FieldInfo> BlockFields()
		{
			for (Type t = GetType(); t != typeof(plyBlock); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.GetValue(this) is plyBlock b && b != this) yield return f;
		}
		// A new block with this one's public and [SerializeField] values, as Unity's serialization copies it.
		internal plyBlock Copy()
		{
			plyBlock c = (plyBlock)Activator.CreateInstance(GetType(), true);
			for (Type t = GetType(); t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) f.SetValue(c, f.GetValue(this));
			return c;
		}
	}

	// Value blocks: RunAndGetX runs the block and returns its value field.
	public class plyValue_Block : plyBlock
	{
		public virtual object RunAndGetValue() { Run(BlockReturn.OK); return null; }
	}

	public class Bool_Value : plyValue_Block
	{
		public bool value;
		public bool RunAndGetBool() { Run(BlockReturn.OK); return value; }
		public override object RunAndGetValue() { return RunAndGetBool(); }
	}

	public class Int_Value : plyValue_Block
	{
		public int value;
		public int RunAndGetInt() { Run(BlockReturn.OK); return value; }
		public override object RunAndGetValue() { return RunAndGetInt(); }
	}

	public class Float_Value : plyValue_Block
	{
		public float value;
		public float RunAndGetFloat() { Run(BlockReturn.OK); return value; }
		public override object RunAndGetValue() { return RunAndGetFloat(); }
	}

	public class String_Value : plyValue_Block
	{
		public string value;
		public string RunAndGetString() { Run(BlockReturn.OK); return value; }
		public override object RunAndGetValue() { return RunAndGetString(); }
	}

	public class Vector3_Value : plyValue_Block
	{
		public Vector3 value;
		public Vector3 RunAndGetVector3() { Run(BlockReturn.OK); return value; }
		public override object RunAndGetValue() { return RunAndGetVector3(); }
	}

	public class Color_Value : plyValue_Block
	{
		public Color value;
		public Color RunAndGetColor() { Run(BlockReturn.OK); return value; }
		public override object RunAndGetValue() { return RunAndGetColor(); }
	}

	public class GameObject_Value : plyValue_Block
	{
		public GameObject value;
		public GameObject RunAndGetGameObject() { Run(BlockReturn.OK); return value; }
		public override object RunAndGetValue() { return RunAndGetGameObject(); }
	}

	public class UnityObject_Value : plyValue_Block
	{
		public UnityEngine.Object value;
		public override object RunAndGetValue() { Run(BlockReturn.OK); return value; }
	}

	public class SystemObject_Value : plyValue_Block
	{
		public object value;
		public object RunAndGetSystemObject() { Run(BlockReturn.OK); return value; }
		public override object RunAndGetValue() { return RunAndGetSystemObject(); }
	}

	public class plyVar_Value : plyValue_Block
	{
	}
}
