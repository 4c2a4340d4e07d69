/*
 * Holds the id of a referenced OVAL object, read from the object_ref attribute, and turns it into
 * the object itself on demand through Resolve. The result is kept in obj, which the serializer
 * ignores.
 */
using System;
using System.Xml.Serialization;
using pelsaTro.Common;
using global::Common.Target;

namespace Oval5
{
    public class objectRefType
    {
        /// <summary>
        /// The id of the object referenced
        /// </summary>
        protected string _object_ref;

        /// <summary>
        /// The resolved object
        /// </summary>
        [XmlIgnore]
        public oval_objectType obj = null;

        /// <remarks/>
        public bool Resolve(Target t)
        {
            try
            {
                // The lookup runs only while obj is unset, so later calls reuse the cached object.
                // A thrown exception is logged and leaves obj null, so Resolve returns false.
                if (obj == null)
                    obj = Oval5DefDoc.GetOvalObject(t, _object_ref);
            }
            catch (Exception e)
            {
                Log.writeline(Log.EventType.ERROR, Log.ModuleType.OVAL5, e.Message);
                Log.writeline(Log.EventType.ERROR, Log.ModuleType.OVAL5, e.StackTrace);
            }

            return obj != null;
        }


        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "ID")]
        public string object_ref
        {
            get
            {
                return this._object_ref;
            }
            set
            {
                this._object_ref = value;
            }
        }

    }
}
