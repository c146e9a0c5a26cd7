using System;
using System.Reflection;

[assembly: AssemblyVersion("1.2.3.0")]
[assembly: AssemblyProduct("renriTix")]
[assembly: AssemblyFileVersion("1.2.3.0")]
[assembly: AssemblyCompany("")]
[assembly: AssemblyDescription("renriTix")]

namespace StartupRuntime
{
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime;
    using System.Dynamic;
    using System.Linq.Expressions;
    using System.Media;
    using System.Net.Sockets;
    using System.Security;
    using System.Runtime.Versioning;
    using System.Security.Authentication;
    using System.Security.Authentication.ExtendedProtection;
    using System.Security.AccessControl;
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;
    
    internal class RuntimeInitializer
    {
        private static bool initialized;
        
        public RuntimeInitializer()
        {
        }
        
        internal static void Initialize()
        {
        }
    }
}

namespace MetadataHelpers
{
    using System;
    
    internal class MetadataTokenResolver
    {
        internal static System.ModuleHandle module = typeof(global::MetadataHelpers.MetadataTokenResolver).Assembly.GetModules()[0].ModuleHandle;
        internal static RuntimeTypeHandle ResolveTypeHandle(int token)
        {
            return module.GetRuntimeTypeHandleFromMetadataToken(token);
        }
        
        internal static RuntimeFieldHandle ResolveFieldHandle(int token)
        {
            return module.GetRuntimeFieldHandleFromMetadataToken(token);
        }
        
        public MetadataTokenResolver()
        {
        }
    }
}
