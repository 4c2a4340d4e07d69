/*
 * Maps the JobVA entity, a subtype of Job in CoreModel, with two required string columns, RTD and
 * RTDSetting. A factory builds an instance from its key and both strings. Each setter wraps the
 * field write in change reports so the context tracks original and current values. The attributes
 * also let it be serialized, with references preserved.
 */
using System;
using System.Data.EntityClient;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace Retina.Core.Data.EF
{
    [Serializable]
    [EdmEntityType(NamespaceName="CoreModel", Name="JobVA")]
    [DataContract(IsReference=true)]
    public class JobVA : Job
    {

        #region Factory Method
    
        /// <summary>
        /// Create a new JobVA object.
        /// </summary>
        /// <param name="id">Initial value of the ID property.</param>
        /// <param name="rTD">Initial value of the RTD property.</param>
        /// <param name="rTDSetting">Initial value of the RTDSetting property.</param>
        public static JobVA CreateJobVA(global::System.Guid id, string rTD, string rTDSetting)
        {
            // The object initializer runs the property setters, so each value passes validation
            // and change reporting; ID comes from Job.
            return new JobVA {
                ID = id,
                RTD = rTD,
                RTDSetting = rTDSetting
            };
        }

        #endregion

        #region Primitive Properties

        private string _RTD;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public string RTD
        {
            get
            {
                return _RTD;
            }
            set
            {
                // Changing is reported before the write and changed after it, so the state manager
                // keeps the old value as the original, which Audit later reads.
                ReportPropertyChanging("RTD");
                // Passing false marks the value non-nullable, so a null RTD throws here and _RTD
                // keeps its previous value.
                _RTD = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("RTD");
            }
        }
    
        private string _RTDSetting;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public string RTDSetting
        {
            get
            {
                return _RTDSetting;
            }
            set
            {
                // Uses the same order and null rule as RTD.
                ReportPropertyChanging("RTDSetting");
                _RTDSetting = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("RTDSetting");
            }
        }
    
        #endregion
    }
}
