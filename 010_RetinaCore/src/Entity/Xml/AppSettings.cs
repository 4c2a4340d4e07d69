/*
 * Declares an internal AppSettings class that has only an empty constructor and holds no state.
 */
using System.Xml;

using Retina.Core.Base;
using Retina.Core.Utilities;
using Retina.Core.Logging;
using Retina.Core.Data.Xml;
using Retina.Core.DataStore.XML;

namespace Retina.Core.Entity.Xml
{
    class AppSettings
    {
        public AppSettings()
        {

        }
    }
}
