// Stand-in for the Android platform (host): Java.Lang.Object as a plain .NET base class (its JNI half lives in
// stubs/Android/Runtime/), and the boxed Java values the app creates (Integer from View.Tag = int, Character).
using System;

namespace Java.Lang
{
    public partial class Object : IDisposable
    {
        public Object()
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public static implicit operator Object(int value)
        {
            return new Integer(value);
        }

        public override string ToString()
        {
            return GetType().FullName + "@" + GetHashCode().ToString("x");
        }
    }

    public sealed class Integer : Object
    {
        readonly int value;

        public Integer(int value)
        {
            this.value = value;
        }

        public int IntValue()
        {
            return value;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }

    public sealed class Character : Object
    {
        readonly char value;

        public Character(char value)
        {
            this.value = value;
        }

        public char CharValue()
        {
            return value;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }
}
