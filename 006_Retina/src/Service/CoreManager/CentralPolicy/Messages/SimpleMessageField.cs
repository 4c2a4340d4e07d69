/*
 * Holds a single text value for a named message field: addChildXElement writes it as the text of
 * the base class's _element, and doParse reads it back from that element, not from its xml
 * argument.
 */
using System;

namespace Retina.Service.CoreManager.CentralPolicy.Messages
{
    public class SimpleMessageField : BaseMessageField
    {
        private String _fieldValue;

        public SimpleMessageField(String fieldName, String fieldValue)
            : base(fieldName)
        {
            _fieldValue = fieldValue;
        }

        protected override void addChildXElement()
        {
            _element.Value = _fieldValue;
        }

        protected override void doParse(String xml)
        {
            _fieldValue = _element.Value;
        }

        public String FieldValue { get { return _fieldValue; } set { _fieldValue = value; } }


    }
}
