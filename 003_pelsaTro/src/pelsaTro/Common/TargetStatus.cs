/*
 * Holds one IP's status record: serialization writes the IP, the message and the reason text, and
 * skips the enum value itself.
 */
namespace pelsaTro.Common
{
  public class TargetStatus
  {
    /// <summary>
    /// XmlSerializer needs this constructor. After deserialization _reason stays 0, which is not a
    /// named TSEnum value.
    /// </summary>
    public TargetStatus()
    {
    }

    public TargetStatus(string ip, StatusLog.TSEnum r, string sm)
    {
      this.IP = ip;
      this.StatusMessage = sm;
      this._reason = r;
      this.Reason = StringEnum.GetStringValue(_reason);
   
    }

    [System.Xml.Serialization.XmlElement]
    public string IP;

    [System.Xml.Serialization.XmlElement]
    public string StatusMessage; 

    [System.Xml.Serialization.XmlIgnore]
    public StatusLog.TSEnum _reason;

    [System.Xml.Serialization.XmlElement]
    public string Reason;     

  }
}
