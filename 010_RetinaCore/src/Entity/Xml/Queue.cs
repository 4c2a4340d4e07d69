/*
 * Declares an internal Queue class in Entity.Xml whose only member is an empty public constructor.
 */
using System.Collections.Generic;

using Retina.Core.Base;
using Retina.Core.Utilities;
using Retina.Core.Logging;
using Retina.Core.Data.Xml;
using Retina.Core.Schedule;
using Retina.Core.enums;
using Retina.Core.DataStore.XML;
using Retina.Core.ReportTypes;

namespace Retina.Core.Entity.Xml
{
    class Queue
    {
        public Queue()
        {

        }
    }
}
