using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace DeviceConfigurationCtrl
{
    /// <summary>
    /// Binder of the setup (*.bt9) and memory (*.bns) file reads: a file builds only the types of
    /// the configuration, those of this assembly. Any other type stops the read with a
    /// SerializationException, so a file that is not a configuration builds nothing.
    /// </summary>
    public class DeviceConfigurationBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Assembly defines = typeof(DeviceConfiguration).Assembly;
            Type type = null;

            if (new AssemblyName(assemblyName).Name == defines.GetName().Name)
            {
                type = defines.GetType(typeName);
            }
            if (type == null)
            {
                throw new SerializationException(typeName + " is not part of a device configuration");
            }
            return type;
        }
    }
}
