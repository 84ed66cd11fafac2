/*
 * Defines attributes that tag members with a display name, a show mode or an editor field type,
 * and reads the field type back through reflection. UEDisplayNameAttribute compares instances by
 * display name, so two instances with the same name are equal and hash alike.
 * UEEditorFieldAttribute.GetFieldFlag finds a public property by name on an object's runtime type
 * and returns the field type from the first UEEditorFieldAttribute declared on it. It returns
 * UEEditorFieldTypes.Null when the property or the attribute is missing.
 */
using System;
using System.Linq;
using System.Reflection;

namespace BelraVex
{
    // 用来获取实体显示名称
    [AttributeUsage(AttributeTargets.All)]
    public class UEDisplayNameAttribute : Attribute
    {
        // display name to get
        private string _displayName;

        // constructor without nothing
        public UEDisplayNameAttribute() : this(string.Empty) { }

        // constructor with data
        public UEDisplayNameAttribute(string displayName) { _displayName = displayName; }

        /// <summary>
        /// Shared instance with an empty name. IsDefaultAttribute compares against it, so any
        /// instance whose display name is the empty string counts as the default.
        /// </summary>
        public static readonly UEDisplayNameAttribute Default = new UEDisplayNameAttribute();

        #region Override

        /// <summary>
        /// Equality is by display name only. Another UEDisplayNameAttribute with the same
        /// GDisplayName is equal; anything else, including null, is not.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == this)
            {
                return true;
            }

            UEDisplayNameAttribute other = obj as UEDisplayNameAttribute;

            return (other != null) && other.GDisplayName == GDisplayName;
        }

        /// <summary>
        /// Hashes the same value that Equals compares, so equal attributes hash alike.
        /// </summary>
        public override int GetHashCode() { return GDisplayName.GetHashCode(); }

        public override bool IsDefaultAttribute() { return Equals(Default); }

        #endregion

        #region Methods
        /// <summary>
        /// Virtual, so a subclass can compute the name. Equals and GetHashCode go through this
        /// getter, so an override changes them too.
        /// </summary>
        public virtual string GDisplayName { get { return GDisplayNameValue; } }

        protected string GDisplayNameValue { get { return (_displayName); } set { _displayName = value; } }

        #endregion
    }


    [AttributeUsage(AttributeTargets.All)]
    public class UEPropertyShowAttribute : Attribute
    {
        /// <summary>
        /// ReadWrite is the mode kept when the parameterless constructor is used.
        /// </summary>
        private UEPropertyShowType _display = UEPropertyShowType.ReadWrite;

        public UEPropertyShowAttribute() { }

        public UEPropertyShowAttribute(UEPropertyShowType displayName) { _display = displayName; }
        public static readonly UEDisplayNameAttribute Default = new UEDisplayNameAttribute();

        public virtual UEPropertyShowType Display { get { return (_display); } }
    }


    /// <summary>
    /// 用于记录自定义类的编辑器字段属性
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = true)]
    public class UEEditorFieldAttribute : Attribute
    {
        // field type to show value in editor,int,bool,string,UEVector3
        // create filed base on which value type to create with specify
        // field name
        private UEEditorFieldTypes _fieldType;

        // constructor with data
        public UEEditorFieldAttribute(UEEditorFieldTypes type) { _fieldType = type; }

        public UEEditorFieldTypes FieldTypeName { get { return (_fieldType); } }

        /// <summary>
        /// Matching is by exact, case-sensitive name among the public properties of the object's
        /// runtime type, and the first match decides. No match gives UEEditorFieldTypes.Null.
        /// </summary>
        public static UEEditorFieldTypes GetFieldFlag(object obj, string proName)
        {
            Type type = obj.GetType();
            PropertyInfo[] pros = type.GetProperties();
            foreach (PropertyInfo p in pros)
            {
                if (p.Name == proName)
                {
                    return GetFieldFlag(p);
                }
            }
            return UEEditorFieldTypes.Null;
        }

        /// <summary>
        /// inherit is false, so only attributes declared directly on this property are seen.
        /// AllowMultiple is true, so a property may carry several, but only the first one returned
        /// is used.
        /// </summary>
        public static UEEditorFieldTypes GetFieldFlag(PropertyInfo pro)
        {
            object[] custom_attributes = pro.GetCustomAttributes(typeof(UEEditorFieldAttribute), false);
            if (custom_attributes.Length > 0)
            {
                UEEditorFieldAttribute tmp = custom_attributes[0] as UEEditorFieldAttribute;
                return tmp.FieldTypeName;
            }
            return UEEditorFieldTypes.Null;
        }

    }

}
