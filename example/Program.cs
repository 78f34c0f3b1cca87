using System;
using System.Xml.Xsl;

// The host's part: load the compiled stylesheet and transform the file named by the argument to standard output.
class Program {
    static void Main(string[] args) {
        XslCompiledTransform xslt = new XslCompiledTransform();
        xslt.Load(typeof(MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF));
        xslt.Transform(args[0], null, Console.Out);
    }
}
