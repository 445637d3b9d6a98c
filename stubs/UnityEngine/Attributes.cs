// Stand-in for Unity 4's engine (UnityEngine): the attribute scripts put on their serialized fields.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
}
