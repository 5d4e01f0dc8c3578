/*
 * Builds at run time a sealed subclass of BindValueModel or BindValueModelBase for one
 * BindValueCollection, with one typed property per IBindValue. Each getter forwards to the base
 * class's Get(string) and each setter to Set(string, object), both by the property's name. Create
 * and CreateBase get the type from GetDecoratorType, then instantiate it with the collection.
 * GetDecoratorType first makes the shared in-memory dynamic assembly and the two type caches, and
 * builds and caches a type on its first request. Callers can then read and write the same values
 * either by key or through ordinary properties.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using System.Collections.Generic;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers
{
    public static class BindValueBuilder
    {
        static AssemblyName _dynamicName;
        static AssemblyBuilder _aBuilder;
        /// <summary>
        /// Created once on first use and shared by every proxy type built here, which all live in
        /// this one module.
        /// </summary>
        static ModuleBuilder _moduleBuilder;
        /// <summary>
        /// _modelTypes caches proxies of BindValueModel and _baseModelTypes those of
        /// BindValueModelBase; both are keyed on the collection's UniqueId.
        /// </summary>
        static Dictionary<Guid, Type> _modelTypes;
        static Dictionary<Guid, Type> _baseModelTypes;

        static void EnsureDynamicAssembly ()
        {
            if (_dynamicName == null)
            {
                AppDomain _domain = AppDomain.CurrentDomain;
                _dynamicName = new AssemblyName("BindValueBuilder");
                // Run access keeps the assembly in memory only; it cannot be saved.
                _aBuilder = _domain.DefineDynamicAssembly(_dynamicName, AssemblyBuilderAccess.Run);
                _moduleBuilder = _aBuilder.DefineDynamicModule(_dynamicName + ".dll");
            }
        }

        static void EnsureModelTypes ()
        {
            if (_modelTypes == null)
                _modelTypes = new Dictionary<Guid, Type>();
            if (_baseModelTypes == null)
                _baseModelTypes = new Dictionary<Guid, Type>();
        }

        static Dictionary<Guid, Type> GetModelTypes (Type baseType)
        {
            // Any base type other than BindValueModel uses the second cache.
            return baseType == typeof(BindValueModel) ? _modelTypes : _baseModelTypes;
        }

        static MethodBuilder BuildGetter (TypeBuilder typeBuilder, IBindValue attr, Type baseType, MethodAttributes getSetAttr)
        {
            // The get_ prefix gives the accessor the name that property metadata pairs with it.
            var mbGet = typeBuilder.DefineMethod("get_" + attr.Name, getSetAttr, attr.ValueType, Type.EmptyTypes);
            ILGenerator genGet = mbGet.GetILGenerator();
            // The type array picks the Get(string) overload rather than Get(Enum).
            var baseGetMethod = baseType.GetMethod("Get", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new Type[] { typeof(string) }, null);

            // Local variable to hold value to return
            genGet.DeclareLocal(attr.ValueType);
            Label lblExit = genGet.DefineLabel();

            // Build method content
            genGet.Emit(OpCodes.Nop);
            // Emits this.Get(Name), with the property name baked in as a string constant.
            genGet.Emit(OpCodes.Ldarg_0);
            genGet.Emit(OpCodes.Ldstr, attr.Name);
            genGet.Emit(OpCodes.Call, baseGetMethod);
            // Get returns object, so value types are unboxed and reference types cast. A null from
            // Get makes the unbox throw for a value type, and a stored value of another type makes
            // either path throw.
            if (attr.ValueType.IsValueType)
                genGet.Emit(OpCodes.Unbox_Any, attr.ValueType);
            else
                genGet.Emit(OpCodes.Castclass, attr.ValueType);
            // The result goes to local 0, declared above. The branch lands on the very next
            // instruction, so the getter simply returns that local.
            genGet.Emit(OpCodes.Stloc_0);

            // Build exit content (return value held in local variable)
            genGet.Emit(OpCodes.Br_S, lblExit);
            genGet.MarkLabel(lblExit);
            genGet.Emit(OpCodes.Ldloc_0);
            genGet.Emit(OpCodes.Ret);

            return mbGet;
        }

        static MethodBuilder BuildSetter (TypeBuilder typeBuilder, IBindValue attr, Type baseType, MethodAttributes getSetAttr)
        {
            // The set_ accessor takes one argument of the property's value type and returns
            // nothing.
            var mbSet = typeBuilder.DefineMethod("set_" + attr.Name, getSetAttr, null, new Type[] { attr.ValueType });
            mbSet.SetReturnType(typeof(void));
            mbSet.SetParameters(new[] { attr.ValueType });
            var baseSetMethod = baseType.GetMethod("Set", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new Type[] { typeof(string), typeof(object) }, null);
            mbSet.DefineParameter(1, ParameterAttributes.None, "value");
            ILGenerator genSet = mbSet.GetILGenerator();
            genSet.Emit(OpCodes.Nop);
            genSet.Emit(OpCodes.Ldarg_0);
            genSet.Emit(OpCodes.Ldstr, attr.Name);
            genSet.Emit(OpCodes.Ldarg_1);
            // Value types are boxed to fit Set's object parameter; reference types pass as they
            // are.
            if (attr.ValueType.IsValueType)
                genSet.Emit(OpCodes.Box, attr.ValueType);
            genSet.Emit(OpCodes.Call, baseSetMethod);
            genSet.Emit(OpCodes.Nop);
            genSet.Emit(OpCodes.Ret);

            return mbSet;
        }

        static void BuildProperty (TypeBuilder typeBuilder, IBindValue attr)
        {
            // Get and Set are declared on BindValueModelBase, so the methods found through
            // BindValueModel also serve proxies whose base is BindValueModelBase.
            var baseType = typeof(BindValueModel);

            var pb = typeBuilder.DefineProperty(attr.Name, PropertyAttributes.None, attr.ValueType, null);
            // Family (4) OR FamANDAssem (2) gives 6, the Public access value, so both accessors
            // are public. They are not virtual.
            var getSetAttr = MethodAttributes.HideBySig | MethodAttributes.Family | MethodAttributes.FamANDAssem | MethodAttributes.SpecialName;

            MethodBuilder mbGet = BuildGetter(typeBuilder, attr, baseType, getSetAttr);
            MethodBuilder mbSet = BuildSetter(typeBuilder, attr, baseType, getSetAttr);
            
            pb.SetGetMethod(mbGet);
            pb.SetSetMethod(mbSet);
        }

        static string GetName (Guid guid)
        {
            // A Guid prints as 8-4-4-4-12 hex digits, and dropping the dashes leaves 32. The type
            // name is then BindValueModelProxy_, those 32 digits, an underscore and the base
            // type's name, which is unique per collection and base.
            return guid.ToString().Replace("-", string.Empty);
        }

        static void BuildDecoratorType (BindValueCollection prototype, Type baseType)
        {
            var tb = _moduleBuilder.DefineType("BindValueModelProxy_" + GetName(prototype.UniqueId) + "_" + baseType.Name,
                                                TypeAttributes.Public | TypeAttributes.Sealed, baseType);
            //ADD CONSTRUCTOR
            ILGenerator constructorGenerator = tb.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard,new[] { typeof(BindValueCollection) }).GetILGenerator();
            //first parameter is always 'this'
            constructorGenerator.Emit(OpCodes.Ldarg_0);
            // The constructor only hands the collection to the base constructor taking a
            // BindValueCollection, which both base types declare.
            constructorGenerator.Emit(OpCodes.Ldarg_1);
            constructorGenerator.Emit(OpCodes.Call, baseType.GetConstructor(new[] { typeof(BindValueCollection) }));
            constructorGenerator.Emit(OpCodes.Ret);
            //ADD PROPERTIES
            foreach (var value in prototype)
                BuildProperty(tb, value);
            // Properties come from the collection's items at this moment. Items added later get no
            // property on the cached type, though Get and Set still reach them by name.
            GetModelTypes(baseType).Add(prototype.UniqueId, tb.CreateType());
        }

        /// <summary>
        /// Each baseType has its own cache keyed on UniqueId. Later calls for the same collection
        /// and baseType get the type built first.
        /// </summary>
        static Type GetDecoratorType (BindValueCollection prototype, Type baseType)
        {
            // The assembly and both caches must exist before the cache lookup below.
            EnsureDynamicAssembly();
            EnsureModelTypes();

            if (!GetModelTypes(baseType).ContainsKey(prototype.UniqueId))
                BuildDecoratorType(prototype, baseType);

            return GetModelTypes(baseType)[prototype.UniqueId];
        }

        public static IBindValueModelBase CreateBase (BindValueCollection collection)
        {
            // Activator passes the collection to the generated constructor, and the proxy is
            // returned through its interface.
            return Activator.CreateInstance(GetDecoratorType(collection, typeof(BindValueModelBase)), new[] { collection }) as IBindValueModelBase;
        }

        public static IBindValueModel Create (BindValueCollection collection)
        {
            return Activator.CreateInstance(GetDecoratorType(collection,typeof(BindValueModel)), new[] { collection }) as IBindValueModel;
        }
    }

    /// <summary>
    /// Each instance gets a fresh UniqueId. Two collections with equal items therefore get separate
    /// proxy types, while one collection reuses its types for every model built from it.
    /// </summary>
    public class BindValueCollection : List<IBindValue>
    {
        public Guid UniqueId { get; private set; }
        public BindValueCollection()
        {
            UniqueId = Guid.NewGuid();
        }
        public BindValueCollection(params IBindValue[] values) : base(values)
        {
            UniqueId = Guid.NewGuid();
        }
    }
}
