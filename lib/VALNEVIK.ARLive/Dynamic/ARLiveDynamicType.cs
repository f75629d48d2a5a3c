/*
 * Builds, once per interface type T, a sealed class in an in-memory dynamic assembly that
 * implements T and every interface T inherits. Each property gets a private backing field with a
 * plain getter and setter. The static field runs the build on first use, and NewInstance then
 * creates objects of that class with its parameterless constructor.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace VALNEVIK.ARLive.Dynamic
{
    /// <summary>
    /// Makes objects of a class, built at run time, that implements the interface
    /// <typeparamref name="T"/> and the interfaces it extends with plain get/set properties.
    /// </summary>
    public static class ARLiveDynamicType<T>
    {
        /// <summary>
        /// An exception thrown while building reaches callers as a TypeInitializationException.
        /// </summary>
        private static readonly Type Implementation = CreateImplementation();

        public static T NewInstance()
        {
            return (T)Activator.CreateInstance(Implementation);
        }

        private static Type CreateImplementation()
        {
            var module = AssemblyBuilder
                .DefineDynamicAssembly(new AssemblyName("ARLiveDynamicType." + typeof(T).FullName), AssemblyBuilderAccess.Run)
                .DefineDynamicModule(typeof(T).Name);
            var type = module.DefineType(typeof(T).Name + "Instance", TypeAttributes.Public | TypeAttributes.Class | TypeAttributes.Sealed);
            // GetProperties on an interface leaves out inherited properties, so each inherited
            // interface is walked on its own.
            foreach (var implemented in new[] { typeof(T) }.Concat(typeof(T).GetInterfaces()))
            {
                type.AddInterfaceImplementation(implemented);
                foreach (var property in implemented.GetProperties())
                {
                    var field = type.DefineField("_" + property.Name, property.PropertyType, FieldAttributes.Private);
                    var definition = type.DefineProperty(property.Name, PropertyAttributes.None, property.PropertyType, Type.EmptyTypes);
                    // Interface methods must be implemented by virtual methods. Final stops
                    // further overriding, and SpecialName marks these methods as property
                    // accessors.
                    var attributes = MethodAttributes.Public | MethodAttributes.Virtual | MethodAttributes.Final | MethodAttributes.HideBySig | MethodAttributes.SpecialName;

                    var getter = type.DefineMethod("get_" + property.Name, attributes, property.PropertyType, Type.EmptyTypes);
                    var il = getter.GetILGenerator();
                    il.Emit(OpCodes.Ldarg_0);
                    il.Emit(OpCodes.Ldfld, field);
                    il.Emit(OpCodes.Ret);
                    definition.SetGetMethod(getter);
                    // Links the getter to the interface accessor explicitly rather than relying on
                    // matching names.
                    type.DefineMethodOverride(getter, property.GetGetMethod());

                    var setter = type.DefineMethod("set_" + property.Name, attributes, typeof(void), new[] { property.PropertyType });
                    il = setter.GetILGenerator();
                    il.Emit(OpCodes.Ldarg_0);
                    il.Emit(OpCodes.Ldarg_1);
                    il.Emit(OpCodes.Stfld, field);
                    il.Emit(OpCodes.Ret);
                    definition.SetSetMethod(setter);
                    type.DefineMethodOverride(setter, property.GetSetMethod());
                }
            }

            // No constructor is defined, so CreateType adds a public parameterless one, which
            // Activator.CreateInstance needs.
            return type.CreateType();
        }
    }
}
