/*
 * Wraps native OpenSSL objects that carry their own reference count. The constructor finds the
 * offset of the "references" field in the layout type a subclass names. AddRef then raises the
 * count at the pointer plus that offset through CRYPTO_add_lock, using the subclass's lock type.
 * CopyRef builds a second wrapper of the same concrete type around the same pointer, taking
 * ownership, and raises the count so that each wrapper stands for one reference.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace OpenSSL.Core
{
    public abstract class BaseReferenceType : Base
    {
        private IntPtr baseOffset;

        internal abstract CryptoLockTypes LockType
        {
            get;
        }

        internal abstract Type RawReferenceType
        {
            get;
        }

        internal BaseReferenceType(IntPtr ptr, bool takeOwnership)
            : base(ptr, takeOwnership)
        {
            // The abstract RawReferenceType is read during base construction, so a subclass must
            // return it without relying on its own constructor having run.
            baseOffset = Marshal.OffsetOf(RawReferenceType, "references");
        }

        internal override void AddRef()
        {
            IntPtr referencesOffset = GetReferencesOffset();
            Native.CRYPTO_add_lock(referencesOffset, 1, LockType, "Base.cs", 0);
        }

        public void PrintRefCount()
        {
            IntPtr referencesOffset = GetReferencesOffset();
            int refCount = Marshal.ReadInt32(referencesOffset);
            Console.WriteLine("{0} ptr: {1}, ref_count: {2}", base.GetType().Name, ptr, refCount);
        }

        private IntPtr GetReferencesOffset()
        {
            return new IntPtr((long)ptr + baseOffset);
        }
    }
    public abstract class BaseCopyableRef<T> : BaseReferenceType where T : BaseCopyableRef<T>
    {
        internal BaseCopyableRef(IntPtr ptr, bool takeOwnership)
            : base(ptr, takeOwnership)
        {
        }

        internal T CopyRef()
        {
            object[] args = new object[2] { ptr, true };
            BindingFlags bindingAttr = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            // Reflection reaches the non-public (IntPtr, bool) constructor; a subclass without one
            // makes this throw.
            T val = (T)Activator.CreateInstance(typeof(T), bindingAttr, null, args, null);
            val.AddRef();
            return val;
        }
    }
}
