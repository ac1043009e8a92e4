// Stand-in for the Welririx framework: the core types that OnlineVerify calls.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Welririx.Core {
    public enum ResultSeverity { None, NoDataFound, Critical }

    /// <summary>
    /// The outcome of a call: the worst severity met and the messages of all the failures added to it.
    /// </summary>
    public class Result {
        private readonly ResultSeverity severity;

        public Result(object source, long code, ResultSeverity severity, string message) {
            this.severity = severity;
            Message = message;
        }

        public static Result Success {
            get { return new Result(null, 0, ResultSeverity.None, null); }
        }

        public string Message { get; private set; }

        public bool IsSuccess {
            get { return severity < ResultSeverity.Critical; }
        }

        public bool IsNoDataFound {
            get { return severity == ResultSeverity.NoDataFound; }
        }

        public static Result operator +(Result a, Result b) {
            ResultSeverity worst = a.severity > b.severity ? a.severity : b.severity;
            return new Result(null, 0, worst, a.Message == null ? b.Message : b.Message == null ? a.Message : a.Message + "\n" + b.Message);
        }
    }

    public static class NullDefault {
        public const int IntDefault = 0;
        public const string StringDefault = "";
    }

    public static class Converter {
        public static string CastToString(object value) {
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static int CastToInt(object value) {
            int rtn;
            return int.TryParse(CastToString(value), NumberStyles.Integer, CultureInfo.InvariantCulture, out rtn) ? rtn : NullDefault.IntDefault;
        }
    }

    /// <summary>
    /// A business component that an applet creates by moniker.
    /// </summary>
    public interface IComponent {
    }
}

namespace Welririx.Core.Business {
    /// <summary>
    /// The components of an applet, by id.
    /// </summary>
    public class ComponentList {
        private readonly Dictionary<string, IComponent> components = new Dictionary<string, IComponent>();

        public void Add(IComponent component, string id) {
            components[id] = component;
        }

        public IComponent GetByID(string id) {
            IComponent rtn;
            components.TryGetValue(id, out rtn);
            return rtn;
        }
    }
}

namespace Welririx.Core.Security {
    /// <summary>
    /// Sign-in is not rebuilt: every applet runs for this plain user.
    /// </summary>
    public class User {
    }
}

namespace Welririx.Core.Data.Paging {
    public interface IPager {
        Result RefreshPage();
    }
}
