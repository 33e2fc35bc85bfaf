/*
 * Declares UIResponse's debugger-facing case views and a two-case Transition type with value
 * semantics. Each nested view class holds one UIResponse case object and exposes that case's
 * single payload through an Item property, so a debugger can show the payload under one name.
 * Transition is an F# union-shaped class whose two cases, Push and Pop, are shared singleton
 * instances told apart only by an integer tag. Its equality, hashing and ordering all reduce to
 * comparing those tags, so any two values with the same tag behave as equal.
 */
namespace Telnobex.UI
{
	public static partial class DomainTypes
	{
		public partial class UIResponse<a> : global::System.IEquatable<global::Telnobex.UI.DomainTypes.UIResponse<a>>, global::System.Collections.IStructuralEquatable, global::System.IComparable<global::Telnobex.UI.DomainTypes.UIResponse<a>>, global::System.IComparable, global::System.Collections.IStructuralComparable
		{
			/// <summary>
			/// Debugger view of the Action case, marked SpecialName so it stays out of normal
			/// member lists; it keeps a reference to the case object rather than copying its
			/// payload.
			/// </summary>
			[global::System.Runtime.CompilerServices.SpecialName]
			internal class ActionCase
			{
				/// <summary>
				/// The wrapped case instance; hidden from the debugger so only Item shows. It is
				/// set once in the constructor, and no null check is made on it.
				/// </summary>
				[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
				internal readonly global::Telnobex.UI.DomainTypes.UIResponse<a>.Action _obj;

				[global::System.Diagnostics.DebuggerNonUserCode]
				public ActionCase(global::Telnobex.UI.DomainTypes.UIResponse<a>.Action obj)
				{
					_obj = obj;
				}

				/// <summary>
				/// The mapping attribute ties this property to field 0 of union case index 1, which
				/// is how F# tooling relates the view to its case.
				/// </summary>
				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 1, 0)]
				[global::System.Diagnostics.DebuggerNonUserCode]
				public a Item
				{
					[global::System.Diagnostics.DebuggerNonUserCode]
					get
					{
						// Reads straight through to the case's stored item of the generic type a,
						// so the view always reflects the wrapped object.
						return _obj.item;
					}
				}
			}

			/// <summary>
			/// Debugger view of the UseAbility case, exposing its payload as an AbilityUse and
			/// Ability pair.
			/// </summary>
			[global::System.Runtime.CompilerServices.SpecialName]
			internal class AbilityUseCase
			{
				[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
				internal readonly global::Telnobex.UI.DomainTypes.UIResponse<a>.UseAbility _obj;

				[global::System.Diagnostics.DebuggerNonUserCode]
				public AbilityUseCase(global::Telnobex.UI.DomainTypes.UIResponse<a>.UseAbility obj)
				{
					_obj = obj;
				}

				/// <summary>
				/// Field 0 of case index 2.
				/// </summary>
				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 2, 0)]
				[global::System.Diagnostics.DebuggerNonUserCode]
				public global::System.Tuple<global::Telnobex.UI.DomainTypes.AbilityUse, global::Telnobex.Common.DomainTypes.Ability> Item
				{
					[global::System.Diagnostics.DebuggerNonUserCode]
					get
					{
						return _obj.item;
					}
				}
			}

			/// <summary>
			/// Debugger view of the Notify case, whose payload pairs a Severity with a string
			/// message.
			/// </summary>
			[global::System.Runtime.CompilerServices.SpecialName]
			internal class NotifyCase
			{
				[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
				internal readonly global::Telnobex.UI.DomainTypes.UIResponse<a>.Notify _obj;

				[global::System.Diagnostics.DebuggerNonUserCode]
				public NotifyCase(global::Telnobex.UI.DomainTypes.UIResponse<a>.Notify obj)
				{
					_obj = obj;
				}

				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 3, 0)]
				[global::System.Diagnostics.DebuggerNonUserCode]
				public global::System.Tuple<global::Telnobex.DomainTypes.Severity, string> Item
				{
					[global::System.Diagnostics.DebuggerNonUserCode]
					get
					{
						return _obj.item;
					}
				}
			}

			/// <summary>
			/// Debugger view named GroupEventCase over the ControlGroup case; its Item is a
			/// GroupEvent.
			/// </summary>
			[global::System.Runtime.CompilerServices.SpecialName]
			internal class GroupEventCase
			{
				[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
				internal readonly global::Telnobex.UI.DomainTypes.UIResponse<a>.ControlGroup _obj;

				[global::System.Diagnostics.DebuggerNonUserCode]
				public GroupEventCase(global::Telnobex.UI.DomainTypes.UIResponse<a>.ControlGroup obj)
				{
					_obj = obj;
				}

				/// <summary>
				/// Field 0 of case index 4.
				/// </summary>
				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 4, 0)]
				[global::System.Diagnostics.DebuggerNonUserCode]
				public global::Telnobex.Common.DomainTypes.GroupEvent Item
				{
					[global::System.Diagnostics.DebuggerNonUserCode]
					get
					{
						return _obj.item;
					}
				}
			}

			/// <summary>
			/// Debugger view of the Select case, whose payload is a pair of VecI values.
			/// </summary>
			[global::System.Runtime.CompilerServices.SpecialName]
			internal class SelectCase
			{
				[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
				internal readonly global::Telnobex.UI.DomainTypes.UIResponse<a>.Select _obj;

				[global::System.Diagnostics.DebuggerNonUserCode]
				public SelectCase(global::Telnobex.UI.DomainTypes.UIResponse<a>.Select obj)
				{
					_obj = obj;
				}

				/// <summary>
				/// Select, SelectAppend, SelectAlike and SelectAppendAlike all carry the same VecI
				/// pair type, so this case index (5) is what distinguishes them; the other three
				/// use 6, 7 and 8.
				/// </summary>
				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 5, 0)]
				[global::System.Diagnostics.DebuggerNonUserCode]
				public global::System.Tuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI> Item
				{
					[global::System.Diagnostics.DebuggerNonUserCode]
					get
					{
						return _obj.item;
					}
				}
			}

			/// <summary>
			/// Debugger view of the SelectAppend case, same VecI pair payload as Select.
			/// </summary>
			[global::System.Runtime.CompilerServices.SpecialName]
			internal class SelectAppendCase
			{
				[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
				internal readonly global::Telnobex.UI.DomainTypes.UIResponse<a>.SelectAppend _obj;

				[global::System.Diagnostics.DebuggerNonUserCode]
				public SelectAppendCase(global::Telnobex.UI.DomainTypes.UIResponse<a>.SelectAppend obj)
				{
					_obj = obj;
				}

				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 6, 0)]
				[global::System.Diagnostics.DebuggerNonUserCode]
				public global::System.Tuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI> Item
				{
					[global::System.Diagnostics.DebuggerNonUserCode]
					get
					{
						return _obj.item;
					}
				}
			}

			/// <summary>
			/// Debugger view of the SelectAlike case, same VecI pair payload.
			/// </summary>
			[global::System.Runtime.CompilerServices.SpecialName]
			internal class SelectAlikeCase
			{
				[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
				internal readonly global::Telnobex.UI.DomainTypes.UIResponse<a>.SelectAlike _obj;

				[global::System.Diagnostics.DebuggerNonUserCode]
				public SelectAlikeCase(global::Telnobex.UI.DomainTypes.UIResponse<a>.SelectAlike obj)
				{
					_obj = obj;
				}

				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 7, 0)]
				[global::System.Diagnostics.DebuggerNonUserCode]
				public global::System.Tuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI> Item
				{
					[global::System.Diagnostics.DebuggerNonUserCode]
					get
					{
						return _obj.item;
					}
				}
			}

			/// <summary>
			/// Debugger view of the SelectAppendAlike case, same VecI pair payload.
			/// </summary>
			[global::System.Runtime.CompilerServices.SpecialName]
			internal class SelectAppendAlikeCase
			{
				[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
				internal readonly global::Telnobex.UI.DomainTypes.UIResponse<a>.SelectAppendAlike _obj;

				[global::System.Diagnostics.DebuggerNonUserCode]
				public SelectAppendAlikeCase(global::Telnobex.UI.DomainTypes.UIResponse<a>.SelectAppendAlike obj)
				{
					_obj = obj;
				}

				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 8, 0)]
				[global::System.Diagnostics.DebuggerNonUserCode]
				public global::System.Tuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI> Item
				{
					[global::System.Diagnostics.DebuggerNonUserCode]
					get
					{
						return _obj.item;
					}
				}
			}

			/// <summary>
			/// Debugger view of the PanCamera case, whose payload is a single VecI.
			/// </summary>
			[global::System.Runtime.CompilerServices.SpecialName]
			internal class PanCameraCase
			{
				[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
				internal readonly global::Telnobex.UI.DomainTypes.UIResponse<a>.PanCamera _obj;

				[global::System.Diagnostics.DebuggerNonUserCode]
				public PanCameraCase(global::Telnobex.UI.DomainTypes.UIResponse<a>.PanCamera obj)
				{
					_obj = obj;
				}

				/// <summary>
				/// Field 0 of case index 10.
				/// </summary>
				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 10, 0)]
				[global::System.Diagnostics.DebuggerNonUserCode]
				public global::Telnobex.Common.DomainTypes.VecI Item
				{
					[global::System.Diagnostics.DebuggerNonUserCode]
					get
					{
						return _obj.item;
					}
				}
			}

			/// <summary>
			/// Debugger view of the ScrollCamera case, whose payload is a plain int.
			/// </summary>
			[global::System.Runtime.CompilerServices.SpecialName]
			internal class ScrollCameraCase
			{
				[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
				internal readonly global::Telnobex.UI.DomainTypes.UIResponse<a>.ScrollCamera _obj;

				[global::System.Diagnostics.DebuggerNonUserCode]
				public ScrollCameraCase(global::Telnobex.UI.DomainTypes.UIResponse<a>.ScrollCamera obj)
				{
					_obj = obj;
				}

				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 11, 0)]
				[global::System.Diagnostics.DebuggerNonUserCode]
				public int Item
				{
					[global::System.Diagnostics.DebuggerNonUserCode]
					get
					{
						return _obj.item;
					}
				}
			}

			/// <summary>
			/// Debugger view of the LerpCamera case; its payload is a Geometry Vec, not the VecI
			/// used by the pan and select cases.
			/// </summary>
			[global::System.Runtime.CompilerServices.SpecialName]
			internal class LerpCameraCase
			{
				[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
				internal readonly global::Telnobex.UI.DomainTypes.UIResponse<a>.LerpCamera _obj;

				[global::System.Diagnostics.DebuggerNonUserCode]
				public LerpCameraCase(global::Telnobex.UI.DomainTypes.UIResponse<a>.LerpCamera obj)
				{
					_obj = obj;
				}

				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 12, 0)]
				[global::System.Diagnostics.DebuggerNonUserCode]
				public global::Telnobex.Geometry.DomainTypes.Vec Item
				{
					[global::System.Diagnostics.DebuggerNonUserCode]
					get
					{
						return _obj.item;
					}
				}
			}
		}

		/// <summary>
		/// Union with two payload-free cases, Push (tag 0) and Pop (tag 1). It is serializable and
		/// displays in the debugger through __DebugDisplay without quotes.
		/// </summary>
		[global::System.Serializable]
		[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Auto, CharSet = global::System.Runtime.InteropServices.CharSet.Auto)]
		[global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
		[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.SumType)]
		public sealed class Transition : global::System.IEquatable<global::Telnobex.UI.DomainTypes.Transition>, global::System.Collections.IStructuralEquatable, global::System.IComparable<global::Telnobex.UI.DomainTypes.Transition>, global::System.IComparable, global::System.Collections.IStructuralComparable
		{
			/// <summary>
			/// Case tag: 0 for Push, 1 for Pop. It drives every equality, hash and comparison
			/// below.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			internal readonly int _tag;

			/// <summary>
			/// Shared Push instance built once at type initialization; the Push property always
			/// returns it.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			internal static readonly global::Telnobex.UI.DomainTypes.Transition _unique_Push = new global::Telnobex.UI.DomainTypes.Transition(0);

			/// <summary>
			/// Shared Pop instance, tag 1, returned by the Pop property.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			internal static readonly global::Telnobex.UI.DomainTypes.Transition _unique_Pop = new global::Telnobex.UI.DomainTypes.Transition(1);

			/// <summary>
			/// Internal so outside code goes through Push and Pop. Code inside the assembly could
			/// still build an instance with another tag, and such a value would be neither IsPush
			/// nor IsPop.
			/// </summary>
			[global::System.Diagnostics.DebuggerNonUserCode]
			internal Transition(int _tag)
			{
				this._tag = _tag;
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			public static global::Telnobex.UI.DomainTypes.Transition Push
			{
				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 0)]
				get
				{
					// Returning the singleton means two reads of Push are the same reference, so
					// the reference checks at the top of Equals and CompareTo succeed at once.
					return _unique_Push;
				}
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			public bool IsPush
			{
				[global::System.Diagnostics.DebuggerNonUserCode]
				get
				{
					// Tests the tag, not the reference, so any instance carrying tag 0 counts as
					// Push.
					return Tag == 0;
				}
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			public static global::Telnobex.UI.DomainTypes.Transition Pop
			{
				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 1)]
				get
				{
					return _unique_Pop;
				}
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			public bool IsPop
			{
				[global::System.Diagnostics.DebuggerNonUserCode]
				get
				{
					// True for tag 1, matching the Pop singleton.
					return Tag == 1;
				}
			}

			[global::System.Diagnostics.DebuggerNonUserCode]
			[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
			public int Tag
			{
				[global::System.Diagnostics.DebuggerNonUserCode]
				get
				{
					return _tag;
				}
			}

			/// <summary>
			/// Backs the DebuggerDisplay attribute, formatting this value with F# structured
			/// printing using the "%+0.8A" format.
			/// </summary>
			[global::System.Runtime.CompilerServices.SpecialName]
			[global::System.Diagnostics.DebuggerNonUserCode]
			internal object __DebugDisplay()
			{
				return global::Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString(new global::Microsoft.FSharp.Core.PrintfFormat<global::Microsoft.FSharp.Core.FSharpFunc<global::Telnobex.UI.DomainTypes.Transition, global::System.String>, global::Microsoft.FSharp.Core.Unit, global::System.String, global::System.String, global::System.String>("%+0.8A"))
					.Invoke(this);
			}

			public override string ToString()
			{
				// Uses F# "%+A" structured printing, so the output comes from the case layout
				// rather than hand-written text.
				return global::Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString(new global::Microsoft.FSharp.Core.PrintfFormat<global::Microsoft.FSharp.Core.FSharpFunc<global::Telnobex.UI.DomainTypes.Transition, global::System.String>, global::Microsoft.FSharp.Core.Unit, global::System.String, global::System.String, global::Telnobex.UI.DomainTypes.Transition>("%+A"))
					.Invoke(this);
			}

			/// <summary>
			/// Orders by tag, so Push sorts before Pop. Trace: Push.CompareTo(Pop) gives 0 - 1 =
			/// -1, and Pop.CompareTo(Push) gives 1.
			/// </summary>
			public int CompareTo(global::Telnobex.UI.DomainTypes.Transition obj)
			{
				// Reference check first: comparing a singleton with itself returns 0 without
				// reading tags.
				if (this == obj)
				{
					return 0;
				}

				if (this != null)
				{
					if (obj != null)
					{
						int num = _tag;
						int num2 = obj._tag;
						if (num == num2)
						{
							return 0;
						}

						// Plain subtraction is enough here because the tags are small; only the
						// sign of the result matters to callers.
						return num - num2;
					}

					// A non-null value orders after null, so x.CompareTo(null) returns 1.
					return 1;
				}

				if (obj != null)
				{
					return -1;
				}

				return 0;
			}

			public int CompareTo(object obj)
			{
				// Casts before comparing: a null argument passes the cast and yields 1, while an
				// object of another type throws InvalidCastException.
				return CompareTo((global::Telnobex.UI.DomainTypes.Transition)obj);
			}

			public int CompareTo(object obj, global::System.Collections.IComparer comp)
			{
				if (this == obj)
				{
					return 0;
				}

				// The cast happens before the null test, which is fine because casting null
				// succeeds. An object of another type throws here instead of returning a result.
				global::Telnobex.UI.DomainTypes.Transition lhs = (global::Telnobex.UI.DomainTypes.Transition)obj;
				if (this != null)
				{
					if (object.ReferenceEquals(obj, null))
					{
						return 1;
					}

					int tag = _tag;
					int tag2 = lhs._tag;
					if (tag == tag2)
					{
						return 0;
					}

					// Same tag-difference ordering as the typed overload, so both comparison paths
					// agree.
					return tag - tag2;
				}

				if (!object.ReferenceEquals(obj, null))
				{
					return -1;
				}

				return 0;
			}

			public int GetHashCode(global::System.Collections.IEqualityComparer comp)
			{
				if (this != null)
				{
					// The hash is the tag itself, so Push hashes to 0 and Pop to 1. This stays
					// consistent with Equals, which also compares only tags.
					return _tag;
				}

				return 0;
			}

			public sealed override int GetHashCode()
			{
				// Delegates to the comparer overload with F#'s generic equality comparer, so both
				// hash paths return the tag.
				return GetHashCode(global::Microsoft.FSharp.Core.LanguagePrimitives.GenericEqualityComparer);
			}

			/// <summary>
			/// Structural equality: true for the same reference or a Transition with the same tag.
			/// Objects of other types give false rather than throwing.
			/// </summary>
			public bool Equals(object obj, global::System.Collections.IEqualityComparer comp)
			{
				if (this == obj)
				{
					return true;
				}

				if (this != null)
				{
					// The as-cast yields null for a non-Transition, which falls through to false.
					global::Telnobex.UI.DomainTypes.Transition obj2 = obj as global::Telnobex.UI.DomainTypes.Transition;
					if (obj2 != null)
					{
						int tag = _tag;
						int tag2 = obj2._tag;
						return tag == tag2;
					}

					return false;
				}

				return object.ReferenceEquals(obj, null);
			}

			/// <summary>
			/// Typed equality used by IEquatable and by Equals(object). With the shared singletons,
			/// two Push values are equal by reference; separately built instances are still equal
			/// if their tags match.
			/// </summary>
			public bool Equals(global::Telnobex.UI.DomainTypes.Transition obj)
			{
				if (this == obj)
				{
					return true;
				}

				if (this != null)
				{
					if (obj != null)
					{
						int tag = _tag;
						int tag2 = obj._tag;
						return tag == tag2;
					}

					return false;
				}

				return object.ReferenceEquals(obj, null);
			}

			public sealed override bool Equals(object obj)
			{
				// Anything that is not a Transition, including null, makes this return false;
				// otherwise the typed overload compares tags.
				global::Telnobex.UI.DomainTypes.Transition transition = obj as global::Telnobex.UI.DomainTypes.Transition;
				if (transition != null)
				{
					return Equals(transition);
				}

				return false;
			}
		}
	}
}
