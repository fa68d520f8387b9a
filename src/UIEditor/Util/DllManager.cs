#if CAN_CHANGE_UI
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using UIEditor.Core;

namespace UIEditor.Util
{
    class DllManager
    {
        private DllManager(){}

        private static readonly DllManager _instance = new DllManager();
        public static DllManager Instance
        {
            get { return _instance; }
        }

        private const string _assemblyName = "uicore";
        Assembly _currentAssembly;
        List<Type> _assemblyTypes;
        List<MethodInfo> _methods;
        List<PropertyInfo> _properties;

        static string _assemblyPath = null;

        public Assembly CurrentAssembly
        {
            get { return _currentAssembly; }
        }

        public List<Type> AssemblyTypes
        {
            get { return _assemblyTypes; }
        }

        public List<MethodInfo> Methods
        {
            get { return _methods; }
        }

        public List<PropertyInfo> Properties
        {
            get { return _properties; }
        }

        public static string AssemblyName{ get{return _assemblyName;} }

        public object Call(string methodName, Type type, object[] parameters = null)
        {
            if(_currentAssembly == null) 
            {
                throw new ArgumentNullException("Sorry, Current Assembly is null");
            }

            var pattern = new Type[0];
            if (parameters != null)
            {
                pattern = parameters.Select(x => x.GetType()).ToArray();
            }

            var targetMethod = type.GetMethod(methodName,BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance |BindingFlags.Static, Type.DefaultBinder, pattern, null);


            return targetMethod.Invoke(targetMethod.IsStatic ? null : Activator.CreateInstance(type), parameters);
        }

        public object Call(string methodName, string typeName, object[] parameters = null)
        {
            if (_currentAssembly == null)
            {
                throw new ArgumentNullException("Sorry, Current Assembly is null");
            }

            var type = _currentAssembly.GetType(typeName);

            return Call(methodName, type, parameters);
        }

        public object Call(MethodBase method, object[] parameters = null)
        {
            if (AssemblyTypes == null || AssemblyTypes.Count == 0)
            {
                throw new ArgumentNullException("Sorry, There is no such method");
            }

            return Call(method.Name, method.DeclaringType, parameters);
        }

        public MethodInfo GetMethod(string methodName)
        {
            return _methods.First(x => x.Name == methodName);
        }

        public void LoadAssembly(string assemblyVersion)
        {
            if (String.IsNullOrEmpty(assemblyVersion))
            {
                throw new ArgumentNullException("Sorry, Assembly Version is null");
            }

            _assemblyPath = _assemblyPath ?? Path.Combine(Finder.SandboxPath, AssemblyName);
            _currentAssembly = Assembly.LoadFile(_assemblyPath + assemblyVersion + ".dll");

            if(_currentAssembly == null)
            {
                throw new ArgumentNullException("Sorry, Can't load assembly");
            }

            _assemblyTypes = _currentAssembly.GetTypes().ToList();
            _methods = GetMethods();
            _properties = GetProperties();
        }

        List<MethodInfo> GetMethods()
        {
            var methods = from type in AssemblyTypes from method in type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static) select method;

            return methods.Distinct().ToList();
        }

        List<PropertyInfo> GetProperties()
        {
            var properties = from type in AssemblyTypes from property in type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly) select property;

            return properties.Distinct().ToList();
        }
    }
}
#endif
