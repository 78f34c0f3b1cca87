/*
 * Tests a compiled XSLT stylesheet that turns an MW_PUBL document into impegnativa records with a
 * header and rows of prescriptions. Each test builds its input by joining shared fragments
 * (header, patients, drugs, problems, visits, exams) with one impegnativa body, then runs the
 * transform through Run. Rows then pulls the Prescrizione elements out of the result, and Fields
 * flattens a row into name=value text. The cases pin down how the output changes with the
 * prescription type (F, A, V) and the region code.
 */
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Xsl;
using Xunit;

/// <summary>
/// The stylesheet is loaded by type, so every Run builds a fresh XslCompiledTransform and no state
/// carries from one test to the next.
/// </summary>
public class TransformTests {
    /// <summary>
    /// Shared fixtures that are pasted raw into the MW_PUBL root. With no &lt;data&gt; in the
    /// impegnativa, DataCompilazione joins this date and time with a space, giving "2026-12-01
    /// 09:30".
    /// </summary>
    const string Testata = "<testata><data_creazione>2026-12-01</data_creazione><ora_creazione>09:30</ora_creazione><identificativo><valore>VENETO-777</valore></identificativo></testata>";
    /// <summary>
    /// Patient P1 has different province and ASL values under residenza (VR/120) and domicilio
    /// (PD/160), so the tests can tell which address was read.
    /// </summary>
    const string Paziente = "<pazienti><paziente io_id='P1'><residenza><comune><provincia>VR</provincia><asl>120</asl></comune></residenza><domicilio><comune><provincia>PD</provincia><asl>160</asl></comune></domicilio></paziente></pazienti>";
    /// <summary>
    /// F1 has tipo N and F2 has tipo A. The tests expect F1 to keep its code and description with
    /// NonSost=si, and F2 to blank out all three.
    /// </summary>
    const string Farmaci = "<farmaci><farmaco id='F1'><codice_aic>012745093</codice_aic><tipo>N</tipo><descrizione>TACHIPIRINA® 500 mg</descrizione></farmaco><farmaco id='F2'><codice_aic>035634017</codice_aic><tipo>A</tipo><descrizione>AMOXICILLINA</descrizione></farmaco></farmaci>";
    const string Problema = "<problema><codice_icd9>401.9</codice_icd9><esenzione>031</esenzione></problema>";

    /// <summary>
    /// Shared data goes before &lt;impegnative&gt; inside the MW_PUBL root. Only the output's first
    /// Impegnativa child is returned; if it is missing, Element gives null and the test's next call
    /// throws.
    /// </summary>
    static XElement Run(string impegnativa, string shared) {
        XslCompiledTransform xslt = new XslCompiledTransform();
        xslt.Load(typeof(MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF));
        StringWriter output = new StringWriter();
        xslt.Transform(XmlReader.Create(new StringReader("<MW_PUBL>" + shared + "<impegnative><impegnativa>" + impegnativa + "</impegnativa></impegnative></MW_PUBL>")), null, output);
        return XElement.Parse(output.ToString()).Element("Impegnativa");
    }

    /// <summary>
    /// Rows keep document order. In the A test this means prescrizioni first, then prestazioni,
    /// then altre_prestazioni.
    /// </summary>
    static XElement[] Rows(XElement impegnativa) {
        return impegnativa.Element("ElencoPrescrizioni").Elements("Prescrizione").ToArray();
    }

    /// <summary>
    /// Every child element is listed, empty ones included, so an empty field shows as "Name=". A
    /// field the stylesheet did not write is missing entirely. For example, prestazione rows leave
    /// out ListaPriorita, NumeroNota and ValidoFino. XName prints only its local name here because
    /// the output has no namespace.
    /// </summary>
    static string Fields(XElement row) {
        return string.Join("|", row.Elements().Select(e => e.Name + "=" + e.Value));
    }

    /// <summary>
    /// Arguments are concatenated unescaped, so callers must pass well-formed markup. The
    /// description is always "DESCR " plus the id, which lets a row's DescrProdPrest show which
    /// accertamento it came from.
    /// </summary>
    static string Accertamento(string id, string codice, string more) {
        return "<accertamento id='" + id + "'><codice>" + codice + "</codice><descrizione>DESCR " + id + "</descrizione>" + more + "</accertamento>";
    }

    /// <summary>
    /// Builds an impegnativa body with the fixed diagnosis CEFALEA and patient P1, which matches
    /// the io_id in Paziente. Any extra markup is appended after these elements.
    /// </summary>
    static string Impegnativa(string tipo, string codRegione, string more) {
        return "<tipo_impegnativa>" + tipo + "</tipo_impegnativa><codRegione>" + codRegione + "</codRegione><diagnosi>CEFALEA</diagnosi><io_id_paziente>P1</io_id_paziente>" + more;
    }

    [Fact]
    public void FImpegnativaWritesDiagnosisHeaderAndFarmaciRows() {
        // The diagnosis "401.9 031" contains both the problem's ICD9 code and its exemption 031.
        // With opzione_icd9 at 1 and a single problem, CodDiagnosi becomes 401.9, while
        // DescrizioneDiagnosi keeps the raw text.
        XElement result = Run("<tipo_impegnativa>F</tipo_impegnativa><codRegione>090</codRegione><diagnosi>401.9 031</diagnosi><opzione_icd9>1</opzione_icd9><prescrizioni><prescrizione id='F1'><quantita>2</quantita></prescrizione></prescrizioni>",
            Testata + "<problemi>" + Problema + "</problemi>" + Farmaci);
        Assert.Equal("401.9", result.Element("CodDiagnosi").Value);
        Assert.Equal("401.9 031", result.Element("DescrizioneDiagnosi").Value);
        Assert.Equal("2026-12-01 09:30", result.Element("DataCompilazione").Value);
        Assert.Equal("CodProdPrest=012745093|DescrProdPrest=TACHIPIRINA® 500 mg|Quantita=2|NonSost=si", Fields(Rows(result).Single()));
    }

    [Fact]
    public void FarmacoOfTipoAHidesCodeAndDescriptionAndWithoutMarkIsSubstitutable() {
        XElement row = Rows(Run("<tipo_impegnativa>F</tipo_impegnativa><prescrizioni><prescrizione id='F2'><quantita>1</quantita></prescrizione></prescrizioni>", Farmaci)).Single();
        Assert.Equal("CodProdPrest=|DescrProdPrest=|Quantita=1|NonSost=", Fields(row));
    }

    [Theory]
    [InlineData("160", "ALTRO", "1", 2, "401.9")]
    [InlineData("090", "031", "1", 1, "401.9")]
    [InlineData("090", "", "1", 1, "")]
    [InlineData("090", "031", "1", 2, "")]
    [InlineData("090", "031", "0", 1, "")]
    public void CodDiagnosiIsTheSingleProblemaMatchingTheDiagnosi(string codRegione, string diagnosi, string opzione, int problemi, string expected) {
        // The five cases are as follows. Region 160 with two problems still expects 401.9, even
        // though the diagnosis text is ALTRO. In region 090, a diagnosis naming the exemption 031
        // matches the one problem. An empty diagnosis gives "". A second problem gives "".
        // opzione_icd9 of 0 gives "".
        XElement result = Run("<tipo_impegnativa>F</tipo_impegnativa><codRegione>" + codRegione + "</codRegione><diagnosi>" + diagnosi + "</diagnosi><opzione_icd9>" + opzione + "</opzione_icd9>",
            "<problemi>" + Problema + (problemi > 1 ? "<problema><codice_icd9>250.0</codice_icd9></problema>" : "") + "</problemi>");
        Assert.Equal(expected, result.Element("CodDiagnosi").Value);
    }

    [Fact]
    public void AImpegnativaWritesHeaderRowsPrestazioniAndAltrePrestazioni() {
        // The single exam A1 is referenced three times: by a prescrizione, a prestazione and an
        // altra_prestazione. Each reference yields its own row with its own quantity (1, 2, 3).
        string accertamenti = "<accertamenti>" + Accertamento("A1", "90.62.2", "<catalogo><codice_catalogo>9062.2</codice_catalogo></catalogo><tipo_accesso>0</tipo_accesso><numero_nota>N01</numero_nota><valido_fino>2027-01-31</valido_fino><lista_priorita>B</lista_priorita><tv>true</tv>") + "</accertamenti>";
        XElement result = Run(Impegnativa("A", "090", "<data>2026-12-02</data><disp_reg>DR1</disp_reg><nota_cuf_1>N1</nota_cuf_1>"
            + "<prescrizioni><prescrizione id='A1'><quantita>1</quantita><numero_sedute>3</numero_sedute><descrizione>ECO</descrizione><informazioni_aggiuntive>A DIGIUNO</informazioni_aggiuntive><nota_accertamento>urgente</nota_accertamento><motivazione>CONTROLLO</motivazione></prescrizione></prescrizioni>"
            + "<prestazioni><prestazione id='A1'><quantita>2</quantita></prestazione></prestazioni><altre_prestazioni><altra_prestazione id='A1'><quantita>3</quantita></altra_prestazione></altre_prestazioni>"),
            Testata + Paziente + accertamenti);
        // With no problems, the diagnosis description is "CEFALEA" plus a trailing space. An
        // explicit <data> is written as a date with time 00:00:00, replacing the Testata date and
        // time.
        Assert.Equal("CEFALEA ", result.Element("DescrizioneDiagnosi").Value);
        Assert.Equal("2026-12-02 00:00:00", result.Element("DataCompilazione").Value);
        Assert.Equal("A", result.Element("TipoVisita").Value);
        Assert.Equal("DR1", result.Element("DispReg").Value);
        Assert.Equal("VR", result.Element("ProvAssistito").Value);
        Assert.Equal("120", result.Element("AslAssistito").Value);
        XElement[] rows = Rows(result);
        Assert.Equal(3, rows.Length);
        // This row comes from prescrizioni. Its free-text fields come from the prescrizione,
        // NotaProd from nota_cuf_1, and "TV;" from tv=true. The catalog, priority, access, note
        // and validity fields come from the accertamento.
        Assert.Equal("CodProdPrest=90.62.2|DescrProdPrest=DESCR A1|Quantita=1|CodGruppoEquival=|DescrGruppoEquival=|Catalog=|DescrizioneSpecialistica=ECO|TestoLibero=A DIGIUNO|DescrTestoLiberoNote=urgente|NonSost=|MotivazNote=CONTROLLO|CodMotivazione=|NotaProd=N1|Prescrizione1=TV;|Prescrizione2=|CodCatalogoPrescr=9062.2|ListaPriorita=B|TipoAccesso=0|NumeroNota=N01|ValidoFino=2027-01-31", Fields(rows[0]));
        // The prestazione row uses the catalog code 9062.2 as CodProdPrest, while the
        // altra_prestazione row below keeps the dotted code 90.62.2. Both rows drop the
        // prescrizione-only text.
        Assert.Equal("CodProdPrest=9062.2|DescrProdPrest=DESCR A1|Quantita=2|CodGruppoEquival=|DescrGruppoEquival=|Catalog=|DescrizioneSpecialistica=|TestoLibero=|DescrTestoLiberoNote=|NonSost=|MotivazNote=|CodMotivazione=|NotaProd=|Prescrizione1=|Prescrizione2=|CodCatalogoPrescr=9062.2|TipoAccesso=0", Fields(rows[1]));
        Assert.Equal("CodProdPrest=90.62.2|DescrProdPrest=DESCR A1|Quantita=3|CodGruppoEquival=|DescrGruppoEquival=|Catalog=|DescrizioneSpecialistica=|TestoLibero=|DescrTestoLiberoNote=|NonSost=|MotivazNote=|CodMotivazione=|NotaProd=|Prescrizione1=|Prescrizione2=|CodCatalogoPrescr=9062.2|TipoAccesso=0", Fields(rows[2]));
    }

    [Fact]
    public void VImpegnativaLooksItsRowsUpInVisite() {
        // For a V impegnativa, row ids are looked up under visite rather than accertamenti. The
        // same twenty fields come out as for an A prescrizione row.
        string visite = "<visite><visita id='V1'><codice>89.7</codice><descrizione>VISITA CARDIOLOGICA</descrizione><catalogo><codice_catalogo>897.C</codice_catalogo></catalogo><tipo_accesso>1</tipo_accesso><numero_nota>N07</numero_nota><valido_fino>2027-02-28</valido_fino><lista_priorita>D</lista_priorita></visita></visite>";
        XElement row = Rows(Run(Impegnativa("V", "090", "<prescrizioni><prescrizione id='V1'><quantita>1</quantita></prescrizione></prescrizioni>"), visite)).Single();
        Assert.Equal("CodProdPrest=89.7|DescrProdPrest=VISITA CARDIOLOGICA|Quantita=1|CodGruppoEquival=|DescrGruppoEquival=|Catalog=|DescrizioneSpecialistica=|TestoLibero=|DescrTestoLiberoNote=|NonSost=|MotivazNote=|CodMotivazione=|NotaProd=|Prescrizione1=|Prescrizione2=|CodCatalogoPrescr=897.C|ListaPriorita=D|TipoAccesso=1|NumeroNota=N07|ValidoFino=2027-02-28", Fields(row));
    }

    [Fact]
    public void Region010DropsTipoAccessoFor90And91CodesAndWritesSedute() {
        // These codes start with 88, 90 and 91. Only the 88 code keeps its tipo_accesso in region
        // 010; both 90 and 91 codes come out empty.
        string accertamenti = "<accertamenti>" + Accertamento("A1", "88.71.4", "<tipo_accesso>0</tipo_accesso>") + Accertamento("A2", "90.62.2", "<tipo_accesso>1</tipo_accesso>") + Accertamento("A3", "91.49.2", "<tipo_accesso>1</tipo_accesso>") + "</accertamenti>";
        XElement[] rows = Rows(Run(Impegnativa("A", "010", "<prescrizioni><prescrizione id='A1'><numero_sedute>3</numero_sedute><nota_accertamento>urgente</nota_accertamento></prescrizione><prescrizione id='A2'/><prescrizione id='A3'/></prescrizioni>"), accertamenti));
        Assert.Equal(new[] { "0", "", "" }, rows.Select(r => r.Element("TipoAccesso").Value));
        // In region 010 the session count is prefixed to the note as "N.SEDUTE: 3 ". In the 090 A
        // test the same numero_sedute leaves DescrTestoLiberoNote as just "urgente".
        Assert.Equal("N.SEDUTE: 3 urgente", rows[0].Element("DescrTestoLiberoNote").Value);
    }

    [Fact]
    public void Region020TakesCatalogFromRef020000() {
        // Catalog is filled only from a catalogo whose riferimento is REF_020000. A2's REF_OTHER
        // catalog gives an empty Catalog, and the same rule applies to visits.
        string accertamenti = "<accertamenti>" + Accertamento("A1", "88.71.4", "<catalogo><riferimento>REF_020000</riferimento><codice_catalogo>C-A1</codice_catalogo></catalogo>") + Accertamento("A2", "88.72", "<catalogo><riferimento>REF_OTHER</riferimento><codice_catalogo>C-A2</codice_catalogo></catalogo>") + "</accertamenti>";
        string visite = "<visite><visita id='V1'><codice>89.7</codice><catalogo><riferimento>REF_020000</riferimento><codice_catalogo>C-V1</codice_catalogo></catalogo></visita></visite>";
        XElement[] rows = Rows(Run(Impegnativa("A", "020", "<prescrizioni><prescrizione id='A1'/><prescrizione id='A2'/></prescrizioni>"), accertamenti));
        Assert.Equal(new[] { "C-A1", "" }, rows.Select(r => r.Element("Catalog").Value));
        Assert.Equal("C-V1", Rows(Run(Impegnativa("V", "020", "<prescrizioni><prescrizione id='V1'/></prescrizioni>"), visite)).Single().Element("Catalog").Value);
    }

    [Fact]
    public void Region050WritesPrescrizione2AndTakesTipoAccessoFromValidita() {
        // V1 has validita 1 and V2 has validita 2, while V3 has no validita. V1's own tipo_accesso
        // 5 and the ricetta's accesso 3 are not expected in the output.
        string visite = "<visite><visita id='V1'><codice>89.7</codice><catalogo><codice_catalogo>897.C</codice_catalogo></catalogo><codice_mef>M897</codice_mef><validita>1</validita><tipo_accesso>5</tipo_accesso></visita>"
            + "<visita id='V2'><codice>89.8</codice><validita>2</validita></visita><visita id='V3'><codice>89.9</codice></visita></visite>";
        XElement[] rows = Rows(Run(Impegnativa("V", "050", "<prescrizioni><prescrizione id='V1'/><prescrizione id='V2'/><prescrizione id='V3'/></prescrizioni>"), Testata + visite + "<ricette><ricetta><accesso>3</accesso></ricetta></ricette>"));
        // Catalog code and codice_mef are joined by '#'. The trailing 777 matches the digits after
        // the hyphen in the Testata identifier VENETO-777.
        Assert.Equal("897.C#M897^777", rows[0].Element("Prescrizione2").Value);
        Assert.Equal(new[] { "0", "1", "1" }, rows.Select(r => r.Element("TipoAccesso").Value));
    }

    [Theory]
    [InlineData("150", "DR1", "DR1")]
    [InlineData("150", "A12.3", "")]
    [InlineData("150", "E01", "")]
    [InlineData("090", "A12.3", "A12.3")]
    public void DispRegIn150LeavesOutExemptionsAndDottedCodes(string codRegione, string dispReg, string expected) {
        // No shared data is passed. In region 150, DispReg is emptied when it equals codEsenzione
        // (E01) or contains a dot (A12.3); region 090 keeps A12.3.
        XElement result = Run(Impegnativa("A", codRegione, "<codEsenzione>E01</codEsenzione><disp_reg>" + dispReg + "</disp_reg>"), "");
        Assert.Equal(expected, result.Element("DispReg").Value);
    }

    [Fact]
    public void Region150PMarkLeavesTipoAccessoEmpty() {
        // This accertamento has no tipo_accesso. The ricetta has marca P and accesso 2.
        string shared = "<accertamenti>" + Accertamento("A1", "88.71.4", "") + "</accertamenti><ricette><ricetta><marca>P</marca><accesso>2</accesso></ricetta></ricette>";
        string impegnativa = "<prescrizioni><prescrizione id='A1'/></prescrizioni>";
        // Region 150 leaves TipoAccesso empty with the P mark. Region 090 writes "0", not the
        // ricetta's accesso of 2.
        Assert.Equal("", Rows(Run(Impegnativa("A", "150", impegnativa), shared)).Single().Element("TipoAccesso").Value);
        Assert.Equal("0", Rows(Run(Impegnativa("A", "090", impegnativa), shared)).Single().Element("TipoAccesso").Value);
    }

    [Fact]
    public void Region160PrestazioniCodesLoseTheirDots() {
        string accertamenti = "<accertamenti>" + Accertamento("A1", "88.71.4", "") + "</accertamenti>";
        // In region 160, 88.71.4 becomes 88714 both for an A impegnativa's altre_prestazioni and
        // for a V impegnativa's prestazioni.
        Assert.Equal("88714", Rows(Run(Impegnativa("A", "160", "<altre_prestazioni><altra_prestazione id='A1'/></altre_prestazioni>"), accertamenti)).Single().Element("CodProdPrest").Value);
        Assert.Equal("88714", Rows(Run(Impegnativa("V", "160", "<prestazioni><prestazione id='A1'/></prestazioni>"), accertamenti)).Single().Element("CodProdPrest").Value);
    }

    [Fact]
    public void Region170TakesCodesFromRef170000Catalogs() {
        // A1 has a REF_170000 catalog with code C-A1, while A2 has none. Visite reuses id A1 with
        // its own REF_170000 code, C-V1.
        string accertamenti = "<accertamenti>" + Accertamento("A1", "88.71.4", "<catalogo><riferimento>REF_170000</riferimento><codice_catalogo>C-A1</codice_catalogo></catalogo>") + Accertamento("A2", "88.72", "") + "</accertamenti>";
        string visite = "<visite><visita id='A1'><codice>89.7</codice><catalogo><riferimento>REF_170000</riferimento><codice_catalogo>C-V1</codice_catalogo></catalogo></visita></visite>";
        XElement[] rows = Rows(Run(Impegnativa("A", "170", "<prescrizioni><prescrizione id='A1'/><prescrizione id='A2'/></prescrizioni><altre_prestazioni><altra_prestazione id='A1'/></altre_prestazioni>"), accertamenti));
        // Both the prescrizione row and the altra_prestazione row for A1 take C-A1. A2 keeps its
        // own code 88.72.
        Assert.Equal(new[] { "C-A1", "88.72", "C-A1" }, rows.Select(r => r.Element("CodProdPrest").Value));
        // With both lists holding id A1, the V prestazione row expects the visita's C-V1, not the
        // accertamento's C-A1.
        Assert.Equal("C-V1", Rows(Run(Impegnativa("V", "170", "<prestazioni><prestazione id='A1'/></prestazioni>"), accertamenti + visite)).Single().Element("CodProdPrest").Value);
    }

    [Fact]
    public void DescrizioneDiagnosiListsEveryProblemaWhenThereAreSeveral() {
        // Two problems with opzione_icd9 at 1 append " COD.DIAGNOSI:" and their ICD9 codes, joined
        // by '-', to the diagnosis text.
        XElement result = Run(Impegnativa("A", "090", "<opzione_icd9>1</opzione_icd9>"), "<problemi>" + Problema + "<problema><codice_icd9>250.0</codice_icd9></problema></problemi>");
        Assert.Equal("CEFALEA COD.DIAGNOSI:401.9-250.0", result.Element("DescrizioneDiagnosi").Value);
    }

    [Fact]
    public void MwAndDrgCodesAreLeftOut() {
        // Codes starting with MW or DRG produce an empty CodProdPrest. The rows themselves are
        // still written, so Rows still finds two of them.
        string accertamenti = "<accertamenti>" + Accertamento("A1", "MW123", "") + Accertamento("A2", "DRG7", "") + "</accertamenti>";
        XElement[] rows = Rows(Run(Impegnativa("A", "090", "<prescrizioni><prescrizione id='A1'/></prescrizioni><altre_prestazioni><altra_prestazione id='A2'/></altre_prestazioni>"), accertamenti));
        Assert.Equal(new[] { "", "" }, rows.Select(r => r.Element("CodProdPrest").Value));
        Assert.Equal("", Rows(Run(Impegnativa("V", "160", "<prestazioni><prestazione id='A2'/></prestazioni>"), accertamenti)).Single().Element("CodProdPrest").Value);
    }

    [Theory]
    [InlineData("EE")]
    [InlineData("UE")]
    [InlineData("NE")]
    [InlineData("NX")]
    public void ForeignAssistitiHaveNoProvinceOrAsl(string tipoAssistito) {
        // For each of these tipo_assistito values, both ProvAssistito and AslAssistito come out
        // empty, even though P1 has full address data.
        XElement result = Run(Impegnativa("A", "090", "<tipo_assistito>" + tipoAssistito + "</tipo_assistito>"), Paziente);
        Assert.Equal("", result.Element("ProvAssistito").Value + result.Element("AslAssistito").Value);
    }

    [Fact]
    public void AssistitoWithoutResidenzaProvinceUsesDomicilio() {
        // When the residenza has no province, both values come from domicilio, giving "PD 160".
        // The residenza's ASL 120 is not used even though it is present.
        XElement result = Run(Impegnativa("A", "090", ""), Paziente.Replace("<provincia>VR</provincia>", ""));
        Assert.Equal("PD 160", result.Element("ProvAssistito").Value + " " + result.Element("AslAssistito").Value);
    }

    [Theory]
    [InlineData("<residenza><comune><provincia>VR</provincia></comune></residenza>", "VR ")]
    [InlineData("<domicilio><comune><asl>160</asl></comune></domicilio>", " 160")]
    public void ProvinceAndAslAreEachWrittenWithoutTheOther(string indirizzo, string expected) {
        // With only one of the two values present, the other comes out empty. The expected strings
        // show the empty side around the space: "VR " has no ASL, and " 160" has no province.
        XElement result = Run(Impegnativa("A", "090", ""), "<pazienti><paziente io_id='P1'>" + indirizzo + "</paziente></pazienti>");
        Assert.Equal(expected, result.Element("ProvAssistito").Value + " " + result.Element("AslAssistito").Value);
    }
}
