#pragma warning disable 1591

namespace FSharp.JsonApi
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using Microsoft.FSharp.Core;


    /// <summary>
    /// The Module flag of CompilationMapping lets F# reflection treat this static class as an F#
    /// module.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class ErrorDocumentModule
    {
        [System.Serializable]
        internal sealed partial class MetaSetter : FSharpFunc<Microsoft.FSharp.Collections.FSharpMap<string, object>, Microsoft.FSharp.Collections.FSharpMap<string, object>>
        {
            /// <summary>
            /// Internal, so only this assembly can build instances; the constructor only stores
            /// both arguments.
            /// </summary>
            [DebuggerNonUserCode]
            internal MetaSetter(string key, object value)
            {
                this.key = key;
                this.value = value;
            }


            public string key;
            /// <summary>
            /// Hides value from debugger variable views, while key stays visible.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public object value;
        }
        [System.Serializable]
        internal sealed partial class LinkAdder : FSharpFunc<Links, Links>
        {
            [DebuggerNonUserCode]
            internal LinkAdder(string linkName, System.Uri url)
            {
                this.linkName = linkName;
                this.url = url;
            }


            public string linkName;
            public System.Uri url;
        }
    }


    /// <summary>
    /// Has the same nested shapes as ErrorDocumentModule, but they are separate types.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class ResourceIdentifierCollectionDocumentModule
    {
        [System.Serializable]
        internal sealed partial class MetaSetter : FSharpFunc<Microsoft.FSharp.Collections.FSharpMap<string, object>, Microsoft.FSharp.Collections.FSharpMap<string, object>>
        {
            [DebuggerNonUserCode]
            internal MetaSetter(string key, object value)
            {
                this.key = key;
                this.value = value;
            }


            public string key;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public object value;
        }
        [System.Serializable]
        internal sealed partial class LinkAdder : FSharpFunc<Links, Links>
        {
            [DebuggerNonUserCode]
            internal LinkAdder(string linkName, System.Uri url)
            {
                this.linkName = linkName;
                this.url = url;
            }


            public string linkName;
            public System.Uri url;
        }
    }
}
