/*
 * Defines the serializable item that records a file's location together with its MD5 and SHA-1
 * hashes. filehash_object fills filepath, path and filename from its own entities, using empty
 * strings for absent ones, before hashing. It sets md5 and sha1 only when the file exists and both
 * hashes are computed.
 */
using System;

using Oval5.Items;

namespace Oval5
{
    namespace specifics.independent.filehash
    {
        [Serializable, System.Xml.Serialization.XmlRootAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#independent", IsNullable = false), System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-system-characteristics-5#independent")]
        public class filehash_item : ItemEntity
        {
            public filehash_item()
                : base()
            {

            }
            /// <summary>
            /// Forwards to ItemEntity; filehash_object passes a fresh id, an empty value,
            /// STRING_TYPE, true and NOT_COLLECTED_STATUS, then changes the status once the file
            /// has been checked.
            /// </summary>
            public filehash_item(int id, string value, OvalEnum.Datatype datatype, bool isObjectEntity, OvalEnum.SCStatus status)
                : base(id, value, datatype, isObjectEntity, status)
            {

            }
            

        
            private EntityItemStringType filepathField;

            private EntityItemStringType pathField;

            private EntityItemStringType filenameField;

            /// <summary>
            /// Lowercase hex MD5 digest of 32 characters; null when the file was not found or
            /// hashing threw.
            /// </summary>
            private EntityItemStringType md5Field;

            /// <summary>
            /// Lowercase hex SHA-1 digest of 40 characters; null under the same conditions as md5,
            /// because both are assigned only after both hashes succeed.
            /// </summary>
            private EntityItemStringType sha1Field;

            public EntityItemStringType filepath
            {
                get
                {
                    return filepathField;
                }

                set
                {
                    filepathField = value;
                }
            }

            public EntityItemStringType path
            {
                get
                {
                    return pathField;
                }

                set
                {
                    pathField = value;
                }
            }

            public EntityItemStringType filename
            {
                get
                {
                    return filenameField;
                }

                set
                {
                    filenameField = value;
                }
            }

            public EntityItemStringType md5
            {
                get
                {
                    return md5Field;
                }

                set
                {
                    md5Field = value;
                }
            }

            public EntityItemStringType sha1
            {
                get
                {
                    return sha1Field;
                }

                set
                {
                    sha1Field = value;
                }
            }

           
        }
    }
}
