using System;
using UnityEngine;

namespace Spine.Unity {
	/// <summary>Attribute that can be added to a string field for user controlled artwork selection.
	///	Skins, Slots, etc</summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class SpineAttributeBase : PropertyAttribute {
		/// <summary>
		/// Settings shared by every Spine selection attribute on a string field.
		/// </summary>
		public bool fallbackToTextField;
		public string dataField = string.Empty;
		public string startsWith = string.Empty;
		public bool includeNone = true;
	}

	/// <summary>Attribute that can be added to a string field for user controlled artwork selection.</summary>
	public class SpineAtlasRegion : PropertyAttribute {
		public string atlasAssetField;

		/// <summary>
		/// The empty default lets the attribute be written without arguments.
		/// </summary>
		public SpineAtlasRegion (string atlasAssetField = "") {
			this.atlasAssetField = atlasAssetField;
		}
	}
}
