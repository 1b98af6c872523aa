/*
 * Scans a type's properties for DataField marks and compiles, for each mark, a getter and, when a
 * setter exists, a setter as dynamic methods keyed by the field name, ignoring case. GetFieldValue
 * and SetFieldValue look up these delegates by name and call them with the transfer object, so
 * property access needs no reflection after construction. DataFields lists the marked names that
 * are not flagged as attributes, and GetFieldName maps a field name back to its property name.
 * TryGetPropertyValue instead evaluates a WPF property path against the object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows;

namespace GaldeDex.Data
{
    class DataTransferObjectFactory : IDataTransferObjectFactory
    {
        Type _type;
        /// <summary>
        /// Keys compare case-insensitively, so "Score" and "score" find the same delegate, and two
        /// marks that differ only by case collide.
        /// </summary>
        readonly Dictionary<string, GetFieldValueDelegate> _accessors = new Dictionary<string, GetFieldValueDelegate>(StringComparer.InvariantCultureIgnoreCase);
        readonly Dictionary<string, SetFieldValueDelegate> _settters = new Dictionary<string, SetFieldValueDelegate>(StringComparer.InvariantCultureIgnoreCase);
        readonly Dictionary<string, GetFieldValueDelegate> _accessorsProperty = new Dictionary<string, GetFieldValueDelegate>(StringComparer.InvariantCultureIgnoreCase);
        readonly Dictionary<string, SetFieldValueDelegate> _setttersProperty = new Dictionary<string, SetFieldValueDelegate>(StringComparer.InvariantCultureIgnoreCase);
        /// <summary>
        /// Field names in property scan order, leaving out marks with IsAttribute set.
        /// </summary>
        string[] _dataFields;
        readonly Dictionary<string, string> _propertyNames = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

        internal DataTransferObjectFactory(Type type)
        {
            Init(type);
        }

        public string[] DataFields
        {
            get => _dataFields;
            private set => _dataFields = value;
        }

        public IDataTransferObjectFactory ObjectSchema
        {
            get => this;
        }

        public string GetFieldName(string fieldName)
        {
            // Throws KeyNotFoundException for a field name that no property declared.
            return _propertyNames[fieldName];
        }

        private void Init(Type type)
        {
            _type = type;

            var fields = new List<string>();

            // Non-public instance properties are included, and the dynamic methods below can call
            // their private accessors.
            foreach (var pi in type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                var attrs = pi.GetCustomAttributes(DataFieldAttribute.Type, false);
                foreach (DataFieldAttribute attr in attrs)
                {
                    var mip = CreateGetDelegate(pi.GetGetMethod(true), typeof(GetFieldValueDelegate));

                    // Dictionary.Add throws ArgumentException when two marks share a field name,
                    // so a duplicate name makes construction fail.
                    _accessorsProperty.Add(attr.FieldName, (GetFieldValueDelegate)mip);
                    _propertyNames.Add(attr.FieldName, pi.Name);

                    _accessors.Add(attr.FieldName, (GetFieldValueDelegate)CreateGetDelegate(pi.GetGetMethod(true), typeof(GetFieldValueDelegate)));

                    // Read-only properties get no setter entry, so SetFieldValue on them throws
                    // KeyNotFoundException.
                    if (pi.GetSetMethod(true) != null)
                    {
                        _settters.Add(attr.FieldName, (SetFieldValueDelegate)CreateSetDelegate(pi.GetSetMethod(true), typeof(SetFieldValueDelegate)));
                    }

                    if (!attr.IsAttribute)
                    {
                        fields.Add(attr.FieldName);
                    }
                }
            }

            _dataFields = fields.ToArray();
        }

        private Delegate CreateGetDelegate(MethodInfo mi, Type delegateType)
        {
            var methTypes = mi.GetParameters();
            // Slot 0 holds the object itself; further slots carry the getter's own parameters,
            // which exist only for indexers.
            var types = new Type[methTypes.Length + 1];

            // The signature is the delegate's: the transfer object in, the value boxed as object out.
            types[0] = typeof(IDataTransferObject);

            for (var j = 0; j < methTypes.Length; j++)
            {
                types[j + 1] = methTypes[j].ParameterType;
            }

            // Passing the declaring type as owner with skipVisibility true lets the method call
            // non-public getters.
            var dm = new DynamicMethod("__Access" + _type.Name + mi.Name, typeof(object), types, mi.DeclaringType, true);

            var gen = dm.GetILGenerator();

            gen.Emit(OpCodes.Nop);
            gen.Emit(OpCodes.Ldarg_0);
            // For a reference type unbox.any acts as a cast; for a value type it unboxes a copy.
            gen.Emit(OpCodes.Unbox_Any, mi.DeclaringType);

            for (var j = 1; j < types.Length; j++)
            {
                gen.Emit(OpCodes.Ldarg, (short)j);
            }

            gen.Emit(OpCodes.Call, mi);
            if (mi.ReturnType.IsValueType)
                gen.Emit(OpCodes.Box, mi.ReturnType);
            gen.Emit(OpCodes.Ret);

            return dm.CreateDelegate(delegateType);
        }

        private Delegate CreateSetDelegate(MethodInfo mi, Type delegateType)
        {
            var methTypes = mi.GetParameters();
            var types = new Type[methTypes.Length + 1];

            // The delegate's signature: the transfer object and the value as object.
            types[0] = typeof(IDataTransferObject);

            for (var j = 0; j < methTypes.Length; j++)
            {
                // Every value parameter is typed object, so the caller can pass any boxed value.
                types[j + 1] = typeof(object);
            }

            var dm = new DynamicMethod("__Access" + _type.Name + mi.Name, typeof(void), types, mi.DeclaringType, true);

            var gen = dm.GetILGenerator();

            gen.Emit(OpCodes.Nop);
            gen.Emit(OpCodes.Ldarg_0);
            gen.Emit(OpCodes.Unbox_Any, mi.DeclaringType);

            for (var j = 1; j < types.Length; j++)
            {
                gen.Emit(OpCodes.Ldarg, (short)j);

                // Reference types are cast and value types unboxed. Unboxing needs the exact boxed
                // type, so a boxed Int64 passed to an int property throws InvalidCastException,
                // and null passed to a value-type property throws NullReferenceException.
                if (methTypes[j - 1].ParameterType.IsClass)
                {
                    gen.Emit(OpCodes.Castclass, methTypes[j - 1].ParameterType);
                }
                else
                {
                    gen.Emit(OpCodes.Unbox_Any, methTypes[j - 1].ParameterType);
                }
            }

            gen.Emit(OpCodes.Call, mi);
            gen.Emit(OpCodes.Ret);

            return dm.CreateDelegate(delegateType);
        }

        public object GetFieldValue(IDataTransferObject dataTransferObject, string fieldName)
        {
            if (!_accessors.TryGetValue(fieldName, out var mi))
            {
                throw new KeyNotFoundException($"Поле \"{fieldName}\" не найдено");
            }

            return mi(dataTransferObject);
        }

        public void SetFieldValue(IDataTransferObject dataTransferObject, string fieldName, object value)
        {
            // The indexer throws KeyNotFoundException for an unknown or read-only field.
            _settters[fieldName].Invoke(dataTransferObject, value);
        }

        /// <summary>
        /// Evaluates a WPF property path against the object; returns false when the path cannot
        /// be resolved.
        /// </summary>
        public bool TryGetPropertyValue(IDataTransferObject dataTransferObject, string propertyPath, out object value)
        {
            try
            {
                var path = new PropertyPath(propertyPath);
                // The path is bound to the object only inside this using block, and the returned
                // handle is disposed after the value is read.
                using (var dispose = path.SetContext(dataTransferObject))
                {
                    value = path.GetValue();
                    return true;
                }
            }
            catch (Exception)
            {
                // Any failure, from bad path syntax to an exception inside a getter, yields false
                // and null.
                value = null;
                return false;
            }
        }
    }
}
