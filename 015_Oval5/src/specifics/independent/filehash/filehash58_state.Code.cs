/*
 * Holds the optional filepath, path, filename, hash_type and hash criteria of a file hash state
 * and compares one filehash58_item against them. Compare rejects any other item type with ERROR.
 * It then checks the set criteria in that order with StringValueCompare, each using its own
 * operation. The first result that is not TRUE is returned, and a state with no criteria returns
 * TRUE. Exceptions become ERROR and are logged with the state id.
 */
using System;

using Oval5.Items;

using System.Diagnostics;


using pelsaTro.Common;

namespace Oval5.specifics.independent.filehash
{
    /// <summary>
    /// OVAL state representing the filehash58_state element in the oval-definition schema.
    /// </summary>
    /// 
    [Serializable, System.Xml.Serialization.XmlRootAttribute(Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent", IsNullable = false), System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://oval.mitre.org/XMLSchema/oval-definitions-5#independent")]
    public class filehash58_state : oval_stateType
    {
        /// <summary>
        /// Each criterion stays null unless set, and Compare skips any null criterion.
        /// </summary>
        private EntityStateStringType filepathField;

        private EntityStateStringType pathField;

        private EntityStateStringType filenameField;

        private EntityStateHashTypeType hash_typeField;

        private EntityStateStringType hashField;

        #region Methods

        /// <summary>
        /// Compares this state with the referenced item.
        /// </summary>
        public override OvalEnum.ResultEnumeration Compare(global::Common.Target.Target t, ItemEntity item)
        {
            // TRUE by default, so a state whose criteria are all null or all pass returns TRUE.
            OvalEnum.ResultEnumeration oRes = OvalEnum.ResultEnumeration.TRUE_RESULT;

            // Check to see if the input item is the correct type...
            if (item.GetType() != typeof(filehash58_item))
            {
                // The check is on the exact type, so a subclass of filehash58_item is rejected
                // with ERROR as well.
                return OvalEnum.ResultEnumeration.ERROR_RESULT;
            }
            filehash58_item fileItem = (filehash58_item)item;

            try
            {
                if (this.filepath != null)
                {
                    // Criteria short-circuit: if filepath matches but path returns FALSE, Compare
                    // returns FALSE without looking at filename, hash_type or hash.
                    oRes = oval_testType.StringValueCompare(fileItem.filepath.Value, this.filepath.text, this.filepath._operation);
                    if (oRes != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return oRes;
                }
                if (this.path != null)
                {
                    oRes = oval_testType.StringValueCompare(fileItem.path.Value, this.path.text, this.path._operation);
                    if (oRes != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return oRes;
                }
                if (this.filename != null)
                {
                    oRes = oval_testType.StringValueCompare(fileItem.filename.Value, this.filename.text, this.filename._operation);
                    if (oRes != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return oRes;
                }
                if (this.hash_type != null)
                {
                    // The item's hash_type holds the object's hash_type text verbatim, not the
                    // upper-cased form that getHashProvider switches on.
                    oRes = oval_testType.StringValueCompare(fileItem.hash_type.Value, this.hash_type.text, this.hash_type._operation);
                    if (oRes != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return oRes;
                }
                if (this.hash != null)
                {
                    // The item's hash is the lowercase hex string built by getHash, so the state's
                    // hash text is compared against that form.
                    oRes = oval_testType.StringValueCompare(fileItem.hash.Value, this.hash.text, this.hash._operation);
                    if (oRes != OvalEnum.ResultEnumeration.TRUE_RESULT)
                        return oRes;
                }
            }
            catch (Exception e)
            {
                // A criterion set on the state while the item lacks it dereferences null and ends
                // here as ERROR; for example, hash is null on an item whose file did not exist.
                oRes = OvalEnum.ResultEnumeration.ERROR_RESULT;
                Log.writeline(Log.LogArea.OVALInternal, TraceLevel.Error, String.Format("Error Compare value:{0} :StateID:{1}:Exception:{2}", "filehash_state", this.id, e));
            }
            return oRes;
        }
        #endregion

        public EntityStateStringType filepath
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

        public EntityStateStringType path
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

        public EntityStateStringType filename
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

        public EntityStateHashTypeType hash_type
        {
            get
            {
                return hash_typeField;
            }

            set
            {
                hash_typeField = value;
            }
        }

        public EntityStateStringType hash
        {
            get
            {
                return hashField;
            }

            set
            {
                hashField = value;
            }
        }
    }
}
