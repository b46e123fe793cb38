/*
 * Localizes the names, descriptions and categories that a property grid shows for an object's
 * properties, using attribute text as keys into WResourceManager. A class deriving from
 * WGlobalizedObject gives TypeDescriptor a wrapped copy of each property descriptor. Each wrapper
 * forwards value access to the original descriptor but looks up DisplayName and Description in the
 * resources on every read. WGlobalizedCategoryAttribute localizes the category name through
 * CategoryAttribute's localization hook.
 */
using System;
using System.ComponentModel;

namespace Renbevel.Globalization
{
	/// <summary>
	/// Name and Description are resource keys, not the text shown; an empty value makes the
	/// descriptor use the property's own display name or description as the key.
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class WGlobalizedPropertyAttribute : System.Attribute
	{
		private string mName = "";
		private string mDescription = "";
	
		public WGlobalizedPropertyAttribute(string name)
		{
			mName = name;
		}

		public string Name
		{
			get {return mName;}
			set {mName = value;}
		}

		public string Description
		{
			get {return mDescription;}
			set {mDescription = value;}
		}
	
	}

	[System.AttributeUsage(System.AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class WGlobalizedCategoryAttribute : CategoryAttribute
	{
		public WGlobalizedCategoryAttribute() : base()
		{
		}
		public WGlobalizedCategoryAttribute(string name) : base(name)
		{
		}

		/// <summary>
		/// CategoryAttribute calls this with the name given to the constructor; a null from
		/// getString, as for a missing key, makes the base class show that name unchanged.
		/// </summary>
		protected override string GetLocalizedString(string value)
		{
			string retString = "";
    
			try
			{
				retString = WResourceManager.getString(value);
			}
			catch(System.Exception)
			{
			}

			return retString;
		}
	}

	/// <summary>
	/// Every member except DisplayName and Description forwards to the wrapped descriptor, so
	/// reading, writing and resetting values behave as before.
	/// </summary>
	public class WGlobalizedPropertyDescriptor : PropertyDescriptor
	{
		PropertyDescriptor mBasePropertyDescriptor;
		/// <summary>
		/// These hold only the last result; each read of DisplayName or Description repeats the
		/// attribute search and the resource lookup.
		/// </summary>
		string mLocalizedName = "";
		string mLocalizedDescription = "";

		public WGlobalizedPropertyDescriptor(
			PropertyDescriptor basePropertyDescriptor
			) : base (basePropertyDescriptor)
		{
			mBasePropertyDescriptor = basePropertyDescriptor;
		}

		public override string DisplayName
		{
			get
			{
				string resDisplayName = "";
				string resText;

				foreach(System.Attribute attribute in mBasePropertyDescriptor.Attributes)
				{
					// The exact type must match, so an attribute class derived from
					// WGlobalizedPropertyAttribute is ignored here.
					if(attribute.GetType().Equals(typeof(WGlobalizedPropertyAttribute)  ))
					{
						resDisplayName = ((WGlobalizedPropertyAttribute)attribute).Name;
						break;
					}
				}
				if(resDisplayName.Length == 0)
				{
					resDisplayName = mBasePropertyDescriptor.DisplayName;
				}
      
				resText = WResourceManager.getString(resDisplayName);
				// A missing key gives null, and then the base display name is shown, not the key:
				// Name "FontKey" on property Font with no such resource shows "Font".
				mLocalizedName = resText != null ? resText : mBasePropertyDescriptor.DisplayName;
	
				return mLocalizedName;
			}
		}

		public override string Description
		{
			get
			{
				string resDescription = "";
				foreach(System.Attribute attribute in mBasePropertyDescriptor.Attributes)
				{
					if(attribute.GetType().Equals(typeof(WGlobalizedPropertyAttribute)  ))
					{
						resDescription =  ((WGlobalizedPropertyAttribute)attribute).Description;
						break;
					}
				}
				// Without an attribute Description, the base description text itself becomes the
				// key, so plain DescriptionAttribute text can be localized too.
				if(resDescription.Length == 0)
				{
					resDescription = mBasePropertyDescriptor.Description;
				}

				string resText = WResourceManager.getString(resDescription);
       
				mLocalizedDescription = resText != null ? resText : mBasePropertyDescriptor.Description;

				return mLocalizedDescription;
			}
		}

		public override bool CanResetValue(object component)
		{
			return mBasePropertyDescriptor.CanResetValue(component);
		}

		public override System.Type ComponentType
		{
			get
			{
				return mBasePropertyDescriptor.ComponentType;
			}
		}

		public override object GetValue(object component)
		{
			return mBasePropertyDescriptor.GetValue(component);
		}

		public override bool IsReadOnly
		{
			get
			{
				return mBasePropertyDescriptor.IsReadOnly;
			}
		}

		public override string Name
		{
			get
			{
				return mBasePropertyDescriptor.Name;
			}
		}

		public override System.Type PropertyType
		{
			get
			{
				return mBasePropertyDescriptor.PropertyType;
			}
		}

		public override void ResetValue(object component)
		{
			mBasePropertyDescriptor.ResetValue(component);
		}

		public override bool ShouldSerializeValue(object component)
		{
			return mBasePropertyDescriptor.ShouldSerializeValue(component);
		}

		public override void SetValue(object component, object value)
		{
			mBasePropertyDescriptor.SetValue(component, value);
		}
	}

	/// <summary>
	/// Derive from this to have property grids see localized descriptors for the derived class's
	/// properties.
	/// </summary>
	public class WGlobalizedObject : ICustomTypeDescriptor
	{
		private PropertyDescriptorCollection mGlobalizedProperties;

		public PropertyDescriptorCollection GetProperties(
			Attribute[] attributes)
		{
			// Both overloads share this cache, so the attribute filter of whichever call comes
			// first applies to every later call.
			if (mGlobalizedProperties == null) 
			{
				// Passing true bypasses this ICustomTypeDescriptor, which would otherwise call
				// back into GetProperties without end.
				PropertyDescriptorCollection defCollection = TypeDescriptor.GetProperties(
					this, attributes, true);

				mGlobalizedProperties = new PropertyDescriptorCollection(null);

				foreach(PropertyDescriptor desc in defCollection) 
				{
					mGlobalizedProperties.Add(new WGlobalizedPropertyDescriptor(desc));
				}
			}
			return mGlobalizedProperties;
		}

		public PropertyDescriptorCollection GetProperties()
		{
			if (mGlobalizedProperties == null) 
			{
				PropertyDescriptorCollection defCollection = TypeDescriptor.GetProperties(
					this, true);

				mGlobalizedProperties = new PropertyDescriptorCollection(null);

				foreach(PropertyDescriptor desc in defCollection) 
				{
					mGlobalizedProperties.Add(new WGlobalizedPropertyDescriptor(desc));
				}
			}
			return mGlobalizedProperties;
		}

		public string GetClassName()
		{
			return TypeDescriptor.GetClassName(this, true);
		}

		public AttributeCollection GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}

		public string GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}

		public TypeConverter GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}

		public EventDescriptor GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		public PropertyDescriptor GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(this, true);
		}

		public object GetEditor(System.Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		public EventDescriptorCollection GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		public EventDescriptorCollection GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}

		/// <summary>
		/// The object itself owns each wrapped property, so GetValue and SetValue are called on it.
		/// </summary>
		public object GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}
	}
	
}
