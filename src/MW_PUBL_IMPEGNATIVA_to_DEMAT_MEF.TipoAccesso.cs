/*
 * Builds the TipoAccesso, NumeroNota and ValidoFino elements for one prescription line of an
 * XSLT-driven transformation. WriteTipoAccesso first works out an intermediate state in a
 * temporary result tree, chosen by region code and impegnativa type from FindPrescriptionValue
 * lookups. It then derives the access type from that state or, when the state is empty, from
 * HasPrescriptionMark checks through WriteAccessMark. Temporary trees nest through
 * StartRtfConstruction and EndRtfConstruction: each End returns the text built and hands the
 * enclosing writer back in output, so Starts and Ends must pair in order.
 */
using System.Collections.Generic;
using System.Xml.XPath;
using System.Xml.Xsl.Runtime;

public static partial class MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF {
    /// <summary>
    /// Most parameters pass through unchanged to WriteNumeroNota; the ones read here are
    /// prescription, codRegione, tipo_impegnativa, io_id_prescrizione and
    /// codice_nomenclatore_tariffario.
    /// </summary>
    private static void WriteTipoAccesso(XmlQueryRuntime runtime, XPathNavigator prescription, XPathNavigator informazioni_aggiuntive, XPathNavigator nota_insulina, XPathNavigator codice_atc, XPathNavigator farmaco_continuazione, XPathNavigator informazioni_aggiuntive_1, XPathNavigator codice_ter, XPathNavigator motivazione, XPathNavigator descrizione, XPathNavigator nota_accertamento, XPathNavigator nota_accertamento_qta, XPathNavigator solo_principio_attivo, XPathNavigator motivo_per_non_sostituibile, XPathNavigator non_sostituibile, IList<XPathNavigator> nome_prescrizione, XPathNavigator codice_nomenclatore_tariffario, XPathNavigator io_id_prescrizione, XPathNavigator nota_cuf, double num_riga, XPathNavigator nota_cuf_2, XPathNavigator nota_cuf_1, XPathNavigator marca_urg, XPathNavigator diagnosi, XPathNavigator marca_r, XPathNavigator marca_non_esente, XPathNavigator tipo_impegnativa, XPathNavigator tipo_indirizzo, XPathNavigator piano_AIFA, XPathNavigator testata_2, XPathNavigator codice_pacc, XPathNavigator motivo, XPathNavigator codRegione, XPathNavigator io_id_paziente, XPathNavigator referring_doctor_contratto, XPathNavigator codEsenzione, XPathNavigator opzione_icd9, XPathNavigator farmaci_lista_56, XPathNavigator farmaci_lista_antibiotici, XPathNavigator farmaci_stampa_icd9, XPathNavigator urgenza, XPathNavigator marca_sra_s, XPathNavigator marca_sra_r, XPathNavigator marca_sra, XPathNavigator marca_urg_b, XPathNavigator marca_urg_d, XPathNavigator marca_urg_p, XPathNavigator marca_urg_u, XPathNavigator catalog, XPathNavigator numero_nota, XPathNavigator numero_sedute, XPathNavigator motivazioneSostituibile, XPathNavigator posologia, XPathNavigator dpp_dopo2, XPathNavigator dpp_dopo3) {
        XmlQueryOutput output;
        // Opens the tree that collects statoPrescrizione; everything written to output up to the
        // End call after the region branches lands in it.
        runtime.StartRtfConstruction("file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl", out output);
        // For region "050" the state comes from field 138, translated through a second, nested
        // tree instead of being copied directly.
        if (string.Equals(codRegione.Value, "050")) {
            // The inner tree collects the raw validity text; for types other than "A" or "V" it
            // stays empty and so falls through to WriteAccessMark.
            runtime.StartRtfConstruction("file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl", out output);
            if (string.Equals(tipo_impegnativa.Value, "A")) {
                // Type "A" searches list and item names 83/84 and type "V" searches 113/114; both
                // match the item by io_id_prescrizione.
                output.WriteStringUnchecked(FindPrescriptionValue(runtime, prescription, 83, 84, io_id_prescrizione.Value, 138));
            }
            else if (string.Equals(tipo_impegnativa.Value, "V")) {
                output.WriteStringUnchecked(FindPrescriptionValue(runtime, prescription, 113, 114, io_id_prescrizione.Value, 138));
            }
            // Closing the inner tree puts output back on the outer statoPrescrizione tree, so the
            // writes below go there.
            XPathNavigator validita = runtime.EndRtfConstruction(out output);
            // Validity "1" becomes "0" and "2" becomes "1"; for example validity "2" yields
            // statoPrescrizione "1".
            if (string.Equals(validita.Value, "1")) {
                output.WriteStringUnchecked("0");
            }
            else if (string.Equals(validita.Value, "2")) {
                output.WriteStringUnchecked("1");
            }
            else {
                // Any other validity, including empty, defers to the item marks.
                WriteAccessMark(runtime, prescription, output);
            }
        }
        else if (string.Equals(tipo_impegnativa.Value, "A")) {
            output.WriteStringUnchecked(FindPrescriptionValue(runtime, prescription, 83, 84, io_id_prescrizione.Value, 122));
        }
        else if (string.Equals(tipo_impegnativa.Value, "V")) {
            output.WriteStringUnchecked(FindPrescriptionValue(runtime, prescription, 113, 114, io_id_prescrizione.Value, 122));
        }
        XPathNavigator statoPrescrizione = runtime.EndRtfConstruction(out output);
        // Second tree collects tipoAccesso from the finished state.
        runtime.StartRtfConstruction("file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl", out output);
        // A nonempty state normally passes through unchanged.
        if (!string.Equals(statoPrescrizione.Value, "")) {
            // Only region "010" with a type other than "F" can drop it, when the tariff code
            // starts with "90." or "91.". Example: region "010", type "A", code "91.49" gives "";
            // the same code with type "F" keeps the state.
            output.WriteStringUnchecked(!string.Equals(codRegione.Value, "010") || string.Equals(tipo_impegnativa.Value, "F") ? statoPrescrizione.Value : !XsltFunctions.StartsWith(codice_nomenclatore_tariffario.Value, "90.") && !XsltFunctions.StartsWith(codice_nomenclatore_tariffario.Value, "91.") ? statoPrescrizione.Value : "");
        }
        else if (string.Equals(codRegione.Value, "150") && HasPrescriptionMark(runtime, prescription, 101, "P")) {
            output.WriteStringUnchecked("");
        }
        else {
            WriteAccessMark(runtime, prescription, output);
        }
        // output is now the writer that was current before the first tree opened, so TipoAccesso
        // is emitted there.
        XPathNavigator tipoAccesso = runtime.EndRtfConstruction(out output);
        output.WriteStartElementLocalName("TipoAccesso");
        output.WriteNamespaceDeclarationUnchecked("tool", "http://tools.example/xslt-tools");
        output.StartElementContentUnchecked();
        // An empty tipoAccesso still yields the element, just without text.
        output.WriteStringUnchecked(tipoAccesso.Value);
        output.WriteEndElement();
        string validoFino;
        // ValidoFino reads field 85 from the same list pair chosen by type; any other type gives
        // "".
        if (string.Equals(tipo_impegnativa.Value, "A")) {
            validoFino = FindPrescriptionValue(runtime, prescription, 83, 84, io_id_prescrizione.Value, 85);
        }
        else if (string.Equals(tipo_impegnativa.Value, "V")) {
            validoFino = FindPrescriptionValue(runtime, prescription, 113, 114, io_id_prescrizione.Value, 85);
        }
        else {
            validoFino = "";
        }
        // The string is wrapped as a text tree so it can be passed as a navigator like the other
        // values.
        WriteNumeroNota(runtime, prescription, tipoAccesso, runtime.TextRtfConstruction(validoFino, "file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl"), statoPrescrizione, dpp_dopo3, dpp_dopo2, posologia, motivazioneSostituibile, numero_sedute, numero_nota, catalog, marca_urg_u, marca_urg_p, marca_urg_d, marca_urg_b, marca_sra, marca_sra_r, marca_sra_s, urgenza, farmaci_stampa_icd9, farmaci_lista_antibiotici, farmaci_lista_56, opzione_icd9, codEsenzione, referring_doctor_contratto, io_id_paziente, codRegione, motivo, codice_pacc, testata_2, piano_AIFA, tipo_indirizzo, tipo_impegnativa, marca_non_esente, marca_r, diagnosi, marca_urg, nota_cuf_1, nota_cuf_2, num_riga, nota_cuf, io_id_prescrizione, codice_nomenclatore_tariffario, nome_prescrizione, non_sostituibile, motivo_per_non_sostituibile, solo_principio_attivo, nota_accertamento_qta, nota_accertamento, descrizione, motivazione, codice_ter, informazioni_aggiuntive_1, farmaco_continuazione, codice_atc, nota_insulina, informazioni_aggiuntive);
    }

    private static void WriteNumeroNota(XmlQueryRuntime runtime, XPathNavigator prescription, XPathNavigator tipoAccesso, XPathNavigator validoFino, XPathNavigator statoPrescrizione, XPathNavigator dpp_dopo3, XPathNavigator dpp_dopo2, XPathNavigator posologia, XPathNavigator motivazioneSostituibile, XPathNavigator numero_sedute, XPathNavigator numero_nota, XPathNavigator catalog, XPathNavigator marca_urg_u, XPathNavigator marca_urg_p, XPathNavigator marca_urg_d, XPathNavigator marca_urg_b, XPathNavigator marca_sra, XPathNavigator marca_sra_r, XPathNavigator marca_sra_s, XPathNavigator urgenza, XPathNavigator farmaci_stampa_icd9, XPathNavigator farmaci_lista_antibiotici, XPathNavigator farmaci_lista_56, XPathNavigator opzione_icd9, XPathNavigator codEsenzione, XPathNavigator referring_doctor_contratto, XPathNavigator io_id_paziente, XPathNavigator codRegione, XPathNavigator motivo, XPathNavigator codice_pacc, XPathNavigator testata_2, XPathNavigator piano_AIFA, XPathNavigator tipo_indirizzo, XPathNavigator tipo_impegnativa, XPathNavigator marca_non_esente, XPathNavigator marca_r, XPathNavigator diagnosi, XPathNavigator marca_urg, XPathNavigator nota_cuf_1, XPathNavigator nota_cuf_2, double num_riga, XPathNavigator nota_cuf, XPathNavigator io_id_prescrizione, XPathNavigator codice_nomenclatore_tariffario, IList<XPathNavigator> nome_prescrizione, XPathNavigator non_sostituibile, XPathNavigator motivo_per_non_sostituibile, XPathNavigator solo_principio_attivo, XPathNavigator nota_accertamento_qta, XPathNavigator nota_accertamento, XPathNavigator descrizione, XPathNavigator motivazione, XPathNavigator codice_ter, XPathNavigator informazioni_aggiuntive_1, XPathNavigator farmaco_continuazione, XPathNavigator codice_atc, XPathNavigator nota_insulina, XPathNavigator informazioni_aggiuntive) {
        // Writes to runtime.Output rather than to a writer handed in by the caller.
        XmlQueryOutput output = runtime.Output;
        output.WriteStartElementLocalName("NumeroNota");
        output.StartElementContentUnchecked();
        // NumeroNota is copied from numero_nota without checks.
        output.WriteStringUnchecked(numero_nota.Value);
        output.WriteEndElement();
        output.WriteStartElementLocalName("ValidoFino");
        output.StartElementContentUnchecked();
        // This is the text built from field 85 and may be empty, which gives an element with no
        // content.
        output.WriteStringUnchecked(validoFino.Value);
        output.WriteEndElement();
    }

    /// <summary>
    /// Writes "0" when any item has mark 102 equal to "2", otherwise "1" when any has "3",
    /// otherwise nothing. "2" is searched across all items first, so it wins over a "3" on an
    /// earlier item.
    /// </summary>
    private static void WriteAccessMark(XmlQueryRuntime runtime, XPathNavigator prescrizioni, XmlQueryOutput output) {
        if (HasPrescriptionMark(runtime, prescrizioni, 102, "2")) {
            output.WriteStringUnchecked("0");
        }
        else if (HasPrescriptionMark(runtime, prescrizioni, 102, "3")) {
            output.WriteStringUnchecked("1");
        }
    }

    /// <summary>
    /// Walks root, then children named by index 5, then lists named listName, then items named
    /// itemName. It returns the text of the first fieldName child of an item whose attribute 61
    /// equals prescriptionId.
    /// </summary>
    private static string FindPrescriptionValue(XmlQueryRuntime runtime, XPathNavigator prescrizioni, int listName, int itemName, string prescriptionId, int fieldName) {
        XPathNavigator root = null;
        XPathNavigator item = null;
        ElementContentIterator roots = default(ElementContentIterator);
        ElementContentIterator lists = default(ElementContentIterator);
        ElementContentIterator items = default(ElementContentIterator);
        ElementContentIterator fields = default(ElementContentIterator);
        // Moves a local navigator to the document root so the search starts from the top whatever
        // node prescrizioni points at.
        root = SyncToNavigator(root, prescrizioni);
        root.MoveToRoot();
        roots.Create(root, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
        while (roots.MoveNext()) {
            lists.Create(roots.Current, runtime.GetAtomizedName(listName), runtime.GetAtomizedName(1));
            while (lists.MoveNext()) {
                items.Create(lists.Current, runtime.GetAtomizedName(itemName), runtime.GetAtomizedName(1));
                while (items.MoveNext()) {
                    // A separate navigator is used because MoveToAttribute moves it off the
                    // element, while items.Current stays on the element for the field search.
                    item = SyncToNavigator(item, items.Current);
                    // Items that lack the attribute, or whose id differs, are skipped.
                    if (item.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) && string.Equals(item.Value, prescriptionId)) {
                        fields.Create(items.Current, runtime.GetAtomizedName(fieldName), runtime.GetAtomizedName(1));
                        // If a matching item has no such field, the search continues with later
                        // items instead of returning "".
                        if (fields.MoveNext()) {
                            return fields.Current.Value;
                        }
                    }
                }
            }
        }
        // "" stands for both not found and an empty field, so callers cannot tell them apart.
        return "";
    }

    /// <summary>
    /// Uses the same root walk as FindPrescriptionValue, but the list and item names are fixed at 0
    /// and 2 and only markName varies. It returns true on the first exact, case-sensitive match on
    /// any item, with no prescription id filter.
    /// </summary>
    private static bool HasPrescriptionMark(XmlQueryRuntime runtime, XPathNavigator prescrizioni, int markName, string markValue) {
        XPathNavigator root = null;
        ElementContentIterator roots = default(ElementContentIterator);
        ElementContentIterator lists = default(ElementContentIterator);
        ElementContentIterator items = default(ElementContentIterator);
        ElementContentIterator marks = default(ElementContentIterator);
        root = SyncToNavigator(root, prescrizioni);
        root.MoveToRoot();
        roots.Create(root, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
        while (roots.MoveNext()) {
            lists.Create(roots.Current, runtime.GetAtomizedName(0), runtime.GetAtomizedName(1));
            while (lists.MoveNext()) {
                items.Create(lists.Current, runtime.GetAtomizedName(2), runtime.GetAtomizedName(1));
                while (items.MoveNext()) {
                    marks.Create(items.Current, runtime.GetAtomizedName(markName), runtime.GetAtomizedName(1));
                    // An item may carry several marks with the same name; each one is compared.
                    while (marks.MoveNext()) {
                        if (string.Equals(marks.Current.Value, markValue)) {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }
}
