/*
 * Defines a closed set of named dictionary kinds. Each kind is a static instance holding its name
 * and a GUID computed from that name. The constructor is private, so the static fields are the
 * only instances; all of them are built by the static initializer the first time the class is
 * used. The GUID depends only on the name, so it is the same in every run and every process.
 * Renaming an entry changes its GUID.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Lorvomex.HMF.XRowsDAdapters.Targets
{
    /// <summary>
    /// Kinds of the program's dictionaries (element kinds of the structure tree); each kind's GUID is
    /// derived from its name, so the same name always gives the same kind.
    /// </summary>
    public class DAObjectType
    {
        /// <summary>
        /// Each field passes its own field name as the string. The GUID comes from that string
        /// alone, so two entries given the same string would share one GUID.
        /// </summary>
        public static readonly DAObjectType rodzajPr = new DAObjectType("rodzajPr");
        public static readonly DAObjectType rodzajKh = new DAObjectType("rodzajKh");
        public static readonly DAObjectType rodzajUr = new DAObjectType("rodzajUr");
        public static readonly DAObjectType znacznikPr = new DAObjectType("znacznikPr");
        public static readonly DAObjectType znacznikKh = new DAObjectType("znacznikKh");
        public static readonly DAObjectType znacznikUr = new DAObjectType("znacznikUr");
        public static readonly DAObjectType znacznikSp = new DAObjectType("znacznikSp");
        public static readonly DAObjectType znacznikZk = new DAObjectType("znacznikZk");
        public static readonly DAObjectType znacznikMg = new DAObjectType("znacznikMg");
        public static readonly DAObjectType znacznikZo = new DAObjectType("znacznikZo");
        public static readonly DAObjectType znacznikZw = new DAObjectType("znacznikZw");
        public static readonly DAObjectType znacznikTw = new DAObjectType("znacznikTw");
        public static readonly DAObjectType znacznikPn = new DAObjectType("znacznikPn");
        public static readonly DAObjectType znacznikZl = new DAObjectType("znacznikZl");
        public static readonly DAObjectType znacznikCk = new DAObjectType("znacznikCk");
        public static readonly DAObjectType znacznikOf = new DAObjectType("znacznikOf");
        public static readonly DAObjectType jednostkiMiary = new DAObjectType("jednostkiMiary");
        public static readonly DAObjectType miasta = new DAObjectType("miasta");
        public static readonly DAObjectType PKWiU = new DAObjectType("PKWiU");
        public static readonly DAObjectType rejony = new DAObjectType("rejony");
        public static readonly DAObjectType PCN = new DAObjectType("PCN");
        public static readonly DAObjectType kraje = new DAObjectType("kraje");
        public static readonly DAObjectType miejscePrzeznaczenia = new DAObjectType("miejscePrzeznaczenia");
        public static readonly DAObjectType kodyIzbCelnych = new DAObjectType("kodyIzbCelnych");
        public static readonly DAObjectType kodyRodzajowTransakcjiIST = new DAObjectType("kodyRodzajowTransakcjiIST");
        public static readonly DAObjectType dictGrupyUprawnienKh = new DAObjectType("dictGrupyUprawnienKh");

        public readonly Guid guid;

        public readonly string name;

        private DAObjectType(string name)
        {
            this.name = name;
            // MD5 yields a 16-byte hash, which is exactly the length the Guid byte-array
            // constructor takes. The "DAObjectType." prefix is part of the hashed text, so the
            // GUID is not the hash of the bare name. The constructor reads the first eight bytes
            // as little-endian groups, so the GUID's printed digits do not follow the hash's byte
            // order.
            using (var md5 = MD5.Create())
                guid = new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes("DAObjectType." + name)));
        }
    }
}
