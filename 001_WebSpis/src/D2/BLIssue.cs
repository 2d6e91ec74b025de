using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace WebSpis.D2
{
    /// <summary>
    /// Base class for a problem that business logic reports to the GUI, with choices the user can
    /// pick.
    /// </summary>
    [Serializable]
    public class BLIssue
    {
        /// <summary>
        /// Nelze means the action cannot go ahead as asked, Dotaz means the user must decide, and
        /// Ok means there is no obstacle.
        /// </summary>
        public enum Stavy
        {
            Nelze,
            Dotaz,
            Ok
        }

        /// <summary>
        /// Public only so a serializer can build the object; code should use the factory methods of
        /// derived classes.
        /// </summary>
        [Obsolete("Jen pro deserializaci")]
        public BLIssue() {
            this.Moznosti = new List<Moznost>();
            this.Key = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// The flag is ignored; it exists only so subclasses can reach a non-obsolete base
        /// constructor.
        /// </summary>
        protected BLIssue(bool jenProDeserializaci) {
            this.Moznosti = new List<Moznost>();
            this.Key = Guid.NewGuid().ToString();
        }
        
        /// <summary>
        /// Every constructor creates an empty Moznosti list and a new Guid key, so AddMoznost never
        /// hits a null list.
        /// </summary>
        protected BLIssue(Stavy stav, String nadpis, String msg) {
            this.Moznosti = new List<Moznost>();
            this.Key = Guid.NewGuid().ToString();
            this.Stav = stav;
            this.Nadpis = nadpis;
            this.Msg = msg;
        }

        /// <summary>
        /// Uses "Problém" as the default title.
        /// </summary>
        protected BLIssue(Stavy stav, String msg) : this(stav, "Problém", msg) { }

        /// <summary>
        /// unikátní klíč pro interní mapování, nepovinný ale default
        /// </summary>
        public String Key { get; set; }
        /// <summary>
        /// jaký je stav, pro vyhodnocení/rozhodování v BL
        /// </summary>
        public Stavy Stav { get; set; }
        /// <summary>
        /// hlavička zobrazovaná k issue v GUI
        /// </summary>
        public String Nadpis { get; set; }
        /// <summary>
        /// body k issue v GUI
        /// </summary>
        public String Msg { get; set; }
        /// <summary>
        /// možnosti voleb u issue v GUI
        /// </summary>
        public List<Moznost> Moznosti { get; set; }
        /// <summary>
        /// Holds the Id of the chosen Moznost; 0 (MOZNOST_NEVYBRAL in DeleteIssue) means nothing
        /// was chosen yet.
        /// </summary>
        public Int32 VybranaMoznost { get; set; }

        public void AddMoznost(Int32 id, String txt) {
            this.Moznosti.Add(new Moznost() { Id = id, Txt = txt });
        }

        [Serializable]
        public class Moznost {
            public Int32 Id { get; set; }
            public String Txt { get; set; }
        }
    }
}
