// Stand-in for Xamarin.Mac's Foundation: only the types and members that src/ calls,
// with Xamarin.Mac's names and shapes. It is not Apple's or Xamarin's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Foundation
{
    [AttributeUsage(AttributeTargets.Class)]
    public class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class OutletAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ActionAttribute : Attribute
    {
        public ActionAttribute(string selector)
        {
            Selector = selector;
        }

        public string Selector { get; }
    }

    public class NSObject : IDisposable
    {
        public NSObject()
        {
        }

        public NSObject(IntPtr handle)
        {
        }

        public virtual void AwakeFromNib()
        {
        }

        // The stand-in has one UI lock instead of a main thread: the action runs at once under it.
        public void BeginInvokeOnMainThread(Action action)
        {
            AppKit.NSApplication.RunOnUi(action);
        }

        public void Dispose()
        {
        }
    }

    public class NSIndexSet : NSObject, IEnumerable<nuint>
    {
        readonly SortedSet<nuint> indexes;

        public NSIndexSet(IEnumerable<nuint> indexes)
        {
            this.indexes = new SortedSet<nuint>(indexes);
        }

        public nuint Count => (nuint)indexes.Count;

        public IEnumerator<nuint> GetEnumerator() => indexes.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class NSUrl : NSObject
    {
        public NSUrl(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }
}
