/*
 * Builds the prescription-row part of an XML output document from the navigators of a request and
 * its shared settings. WriteOtherRows and WriteRowDetails only forward their arguments, reversing
 * the shared block, to WritePrestazioni and WriteDescrProdPrest. WritePrestazioni walks each row
 * under the request and opens a Prescrizione element for it. It finds the row's product code by
 * scanning the whole source document for a row whose key attribute matches, and writes
 * CodProdPrest according to tipo_impegnativa and codRegione. It then hands the row to
 * publ_dettaglio_riga and finishes with WriteAltrePrestazioni. WriteDescrProdPrest writes
 * DescrProdPrest and Quantita for a row, then passes on to WriteGruppoEquival.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Xml.Xsl.Runtime;

public static partial class MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF {

    /// <summary>
    /// Forwards to WritePrestazioni with impegnativa first and the other navigators in exactly
    /// reversed order. Every one of them is an XPathNavigator, so the compiler cannot catch a
    /// swapped pair; any change to either signature must keep the two lists mirrored by name.
    /// </summary>
    private static void WriteOtherRows(XmlQueryRuntime runtime, XPathNavigator impegnativa, XPathNavigator marca_urg_u, XPathNavigator marca_urg_p, XPathNavigator marca_urg_d, XPathNavigator marca_urg_b, XPathNavigator marca_sra, XPathNavigator marca_sra_r, XPathNavigator marca_sra_s, XPathNavigator urgenza, XPathNavigator farmaci_stampa_icd9, XPathNavigator farmaci_lista_antibiotici, XPathNavigator farmaci_lista_56, XPathNavigator opzione_icd9, XPathNavigator codEsenzione, XPathNavigator referring_doctor_contratto, XPathNavigator io_id_paziente, XPathNavigator codRegione, XPathNavigator motivo, XPathNavigator codice_pacc, XPathNavigator testata_2, XPathNavigator piano_AIFA, XPathNavigator tipo_indirizzo, XPathNavigator tipo_impegnativa, XPathNavigator marca_non_esente, XPathNavigator marca_r, XPathNavigator diagnosi, XPathNavigator marca_urg, XPathNavigator nota_cuf_1, XPathNavigator nota_cuf_2) {
        WritePrestazioni(runtime, impegnativa, nota_cuf_2, nota_cuf_1, marca_urg, diagnosi, marca_r, marca_non_esente, tipo_impegnativa, tipo_indirizzo, piano_AIFA, testata_2, codice_pacc, motivo, codRegione, io_id_paziente, referring_doctor_contratto, codEsenzione, opzione_icd9, farmaci_lista_56, farmaci_lista_antibiotici, farmaci_stampa_icd9, urgenza, marca_sra_s, marca_sra_r, marca_sra, marca_urg_b, marca_urg_d, marca_urg_p, marca_urg_u);
    }

    /// <summary>
    /// Forwards to WriteDescrProdPrest. The row-specific arguments, from prescription through
    /// num_riga, keep their order, and the shared block after them is reversed. As with
    /// WriteOtherRows, all of these are navigators, so mismatched positions would compile silently.
    /// </summary>
    private static void WriteRowDetails(XmlQueryRuntime runtime, XPathNavigator prescription, XPathNavigator solo_principio_attivo, XPathNavigator motivo_per_non_sostituibile, XPathNavigator non_sostituibile, IList<XPathNavigator> nome_prescrizione, XPathNavigator codice_nomenclatore_tariffario, XPathNavigator io_id_prescrizione, XPathNavigator nota_cuf, double num_riga, XPathNavigator marca_urg_u, XPathNavigator marca_urg_p, XPathNavigator marca_urg_d, XPathNavigator marca_urg_b, XPathNavigator marca_sra, XPathNavigator marca_sra_r, XPathNavigator marca_sra_s, XPathNavigator urgenza, XPathNavigator farmaci_stampa_icd9, XPathNavigator farmaci_lista_antibiotici, XPathNavigator farmaci_lista_56, XPathNavigator opzione_icd9, XPathNavigator codEsenzione, XPathNavigator referring_doctor_contratto, XPathNavigator io_id_paziente, XPathNavigator codRegione, XPathNavigator motivo, XPathNavigator codice_pacc, XPathNavigator testata_2, XPathNavigator piano_AIFA, XPathNavigator tipo_indirizzo, XPathNavigator tipo_impegnativa, XPathNavigator marca_non_esente, XPathNavigator marca_r, XPathNavigator diagnosi, XPathNavigator marca_urg, XPathNavigator nota_cuf_1, XPathNavigator nota_cuf_2) {
        WriteDescrProdPrest(runtime, prescription, solo_principio_attivo, motivo_per_non_sostituibile, non_sostituibile, nome_prescrizione, codice_nomenclatore_tariffario, io_id_prescrizione, nota_cuf, num_riga, nota_cuf_2, nota_cuf_1, marca_urg, diagnosi, marca_r, marca_non_esente, tipo_impegnativa, tipo_indirizzo, piano_AIFA, testata_2, codice_pacc, motivo, codRegione, io_id_paziente, referring_doctor_contratto, codEsenzione, opzione_icd9, farmaci_lista_56, farmaci_lista_antibiotici, farmaci_stampa_icd9, urgenza, marca_sra_s, marca_sra_r, marca_sra, marca_urg_b, marca_urg_d, marca_urg_p, marca_urg_u);
    }

    /// <summary>
    /// Writes one Prescrizione element for every second-level child element under impegnativa. Each
    /// element holds a CodProdPrest when tipo_impegnativa is "A" or "V", followed by whatever
    /// publ_dettaglio_riga writes. Once every row is done, WriteAltrePrestazioni adds the remaining
    /// output.
    /// </summary>
    private static void WritePrestazioni(XmlQueryRuntime runtime, XPathNavigator impegnativa, XPathNavigator nota_cuf_2, XPathNavigator nota_cuf_1, XPathNavigator marca_urg, XPathNavigator diagnosi, XPathNavigator marca_r, XPathNavigator marca_non_esente, XPathNavigator tipo_impegnativa, XPathNavigator tipo_indirizzo, XPathNavigator piano_AIFA, XPathNavigator testata_2, XPathNavigator codice_pacc, XPathNavigator motivo, XPathNavigator codRegione, XPathNavigator io_id_paziente, XPathNavigator referring_doctor_contratto, XPathNavigator codEsenzione, XPathNavigator opzione_icd9, XPathNavigator farmaci_lista_56, XPathNavigator farmaci_lista_antibiotici, XPathNavigator farmaci_stampa_icd9, XPathNavigator urgenza, XPathNavigator marca_sra_s, XPathNavigator marca_sra_r, XPathNavigator marca_sra, XPathNavigator marca_urg_b, XPathNavigator marca_urg_d, XPathNavigator marca_urg_p, XPathNavigator marca_urg_u) {
        // These iterators and navigators are declared once and reused. Each lookup below calls
        // Create on them again for every parent, so no state carries over from the previous row.
        ElementContentIterator prestazioniIter = default, prestazioneIter = default;
        XPathNavigator prestazioneNav = default;
        ElementContentIterator codiceDocs = default;
        XPathNavigator codiceRoot = default;
        ElementContentIterator codiceSections = default, codiceRows = default;
        XPathNavigator codiceRow = default;
        ElementContentIterator codiceIter = default, catalogoDocs = default;
        XPathNavigator catalogoRoot = default;
        ElementContentIterator catalogoSections = default, catalogoRows = default;
        XPathNavigator catalogoRow = default;
        ElementContentIterator catalogoIter = default, codiceCatalogoIter = default, refDocs = default;
        XPathNavigator refRoot = default;
        ElementContentIterator refSections = default, refRows = default;
        XPathNavigator refRow = default;
        ElementContentIterator refCatalogoIter = default, riferimentoIter = default, regionCodeDocs = default;
        XPathNavigator regionCodeRoot = default;
        ElementContentIterator regionCodeSections = default, regionCodeRows = default;
        XPathNavigator regionCodeRow = default;
        ElementContentIterator regionCatalogoIter = default, regionCodiceCatalogoIter = default;
        XmlQueryNodeSequence prodCodeSeq = default;
        XmlQueryOutput output = runtime.Output;
        // The outer iterator visits the matching child elements of impegnativa. The inner iterator
        // at the next step visits their matching children, so a row counts only at exactly that
        // second level.
        prestazioniIter.Create(impegnativa, runtime.GetAtomizedName(118), runtime.GetAtomizedName(1));
        while (prestazioniIter.MoveNext()) {
            prestazioneIter.Create(prestazioniIter.Current, runtime.GetAtomizedName(119), runtime.GetAtomizedName(1));
            while (prestazioneIter.MoveNext()) {
                // The namespace declaration is written right after the start tag, before any child
                // is written, so it lands on this Prescrizione element.
                output.WriteStartElementLocalName("Prescrizione");
                output.WriteNamespaceDeclaration("tool", "http://www.millewin.it/xslt-tools");
                prestazioneNav = SyncToNavigator(prestazioneNav, prestazioneIter.Current);
                // The row key is the value of the row's attribute, or an empty string when the
                // attribute is missing. An empty key still matches any catalogue row whose
                // attribute exists but is empty. From here on prestazioneNav sits on an attribute,
                // so later steps start from prestazioneIter.Current instead.
                XPathNavigator rowRef = runtime.TextRtfConstruction(prestazioneNav.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) ? prestazioneNav.Value : "", "file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl");

                // The lookup starts from the document root, so it can find rows anywhere in the
                // source document, not only under this request. It goes through three levels of
                // named child elements.
                codiceRoot = SyncToNavigator(codiceRoot, prestazioneIter.Current);
                codiceRoot.MoveToRoot();
                codiceDocs.Create(codiceRoot, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
                string prodCodeText = "";
                bool prodCodeFound = false;
                // The found flag ends every nested loop at the first row whose key matches and
                // that has the code child. Later matches are ignored. If no row qualifies,
                // prodCodeText stays empty.
                while (!prodCodeFound && codiceDocs.MoveNext()) {
                    codiceSections.Create(codiceDocs.Current, runtime.GetAtomizedName(83), runtime.GetAtomizedName(1));
                    while (!prodCodeFound && codiceSections.MoveNext()) {
                        codiceRows.Create(codiceSections.Current, runtime.GetAtomizedName(84), runtime.GetAtomizedName(1));
                        while (!prodCodeFound && codiceRows.MoveNext()) {
                            codiceRow = SyncToNavigator(codiceRow, codiceRows.Current);
                            if (codiceRow.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) && string.Equals(codiceRow.Value, rowRef.Value)) {
                                codiceIter.Create(codiceRows.Current, runtime.GetAtomizedName(112), runtime.GetAtomizedName(1));
                                if (codiceIter.MoveNext()) {
                                    prodCodeText = codiceIter.Current.Value;
                                    prodCodeFound = true;
                                }
                            }
                        }
                    }
                }
                // prodCode is wrapped as a navigator so it can be passed to publ_dettaglio_riga
                // and used in the "V" branches below.
                XPathNavigator prodCode = runtime.TextRtfConstruction(prodCodeText, "file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl");

                // For "A", CodProdPrest is always written, and it is empty when no code is found.
                // Any tipo_impegnativa other than "A" or "V" writes no CodProdPrest at all.
                if (string.Equals(tipo_impegnativa.Value, "A")) {
                    output.WriteStartElementLocalName("CodProdPrest");
                    // Ends the attribute phase of the element, which the unchecked text write
                    // below needs.
                    output.StartElementContentUnchecked();
                    catalogoRoot = SyncToNavigator(catalogoRoot, prestazioneIter.Current);
                    catalogoRoot.MoveToRoot();
                    catalogoDocs.Create(catalogoRoot, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
                    string codeText = "";
                    bool codeFound = false;
                    // This is the same root-down scan as for prodCode, but it goes one level
                    // deeper. It takes the first value of the code child found under a catalogue
                    // child of the first matching row.
                    while (!codeFound && catalogoDocs.MoveNext()) {
                        catalogoSections.Create(catalogoDocs.Current, runtime.GetAtomizedName(83), runtime.GetAtomizedName(1));
                        while (!codeFound && catalogoSections.MoveNext()) {
                            catalogoRows.Create(catalogoSections.Current, runtime.GetAtomizedName(84), runtime.GetAtomizedName(1));
                            while (!codeFound && catalogoRows.MoveNext()) {
                                catalogoRow = SyncToNavigator(catalogoRow, catalogoRows.Current);
                                if (catalogoRow.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) && string.Equals(catalogoRow.Value, rowRef.Value)) {
                                    catalogoIter.Create(catalogoRows.Current, runtime.GetAtomizedName(115), runtime.GetAtomizedName(1));
                                    // If a matching row's first catalogue child has no code child,
                                    // the next catalogue child is tried, and then the next
                                    // matching row.
                                    while (!codeFound && catalogoIter.MoveNext()) {
                                        codiceCatalogoIter.Create(catalogoIter.Current, runtime.GetAtomizedName(117), runtime.GetAtomizedName(1));
                                        if (codiceCatalogoIter.MoveNext()) {
                                            codeText = codiceCatalogoIter.Current.Value;
                                            codeFound = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    output.WriteStringUnchecked(codeText);
                    output.WriteEndElement();
                }
                else if (string.Equals(tipo_impegnativa.Value, "V")) {
                    output.WriteStartElementLocalName("CodProdPrest");
                    // When codRegione is "170", the content is chosen in two passes over the
                    // section and row names that WriteDescrProdPrest uses for "V".
                    if (string.Equals(codRegione.Value, "170")) {
                        output.StartElementContentUnchecked();
                        refRoot = SyncToNavigator(refRoot, prestazioneIter.Current);
                        refRoot.MoveToRoot();
                        refDocs.Create(refRoot, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
                        // First pass: hasRef becomes true once any matching row has a catalogue
                        // child whose value child equals "REF_170000". Rows that match but lack
                        // the value do not stop the search.
                        bool hasRef = false;
                        while (!hasRef && refDocs.MoveNext()) {
                            refSections.Create(refDocs.Current, runtime.GetAtomizedName(113), runtime.GetAtomizedName(1));
                            while (!hasRef && refSections.MoveNext()) {
                                refRows.Create(refSections.Current, runtime.GetAtomizedName(114), runtime.GetAtomizedName(1));
                                while (!hasRef && refRows.MoveNext()) {
                                    refRow = SyncToNavigator(refRow, refRows.Current);
                                    if (refRow.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) && string.Equals(refRow.Value, rowRef.Value)) {
                                        refCatalogoIter.Create(refRows.Current, runtime.GetAtomizedName(115), runtime.GetAtomizedName(1));
                                        while (!hasRef && refCatalogoIter.MoveNext()) {
                                            riferimentoIter.Create(refCatalogoIter.Current, runtime.GetAtomizedName(116), runtime.GetAtomizedName(1));
                                            while (!hasRef && riferimentoIter.MoveNext()) {
                                                if (string.Equals(riferimentoIter.Current.Value, "REF_170000"))
                                                    hasRef = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        string regionCodeText;
                        // With the flag set, the second pass writes the first code child found
                        // under a catalogue child of the first matching row. Without the flag, the
                        // prodCode found earlier is written. For example, with no flagged row and
                        // prodCode "12.34", the text is "12.34".
                        if (hasRef) {
                            regionCodeText = "";
                            bool regionCodeFound = false;
                            regionCodeRoot = SyncToNavigator(regionCodeRoot, prestazioneIter.Current);
                            regionCodeRoot.MoveToRoot();
                            regionCodeDocs.Create(regionCodeRoot, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
                            // This pass does not check the flag value, so it can take its code
                            // from a matching row other than the one holding "REF_170000".
                            while (!regionCodeFound && regionCodeDocs.MoveNext()) {
                                regionCodeSections.Create(regionCodeDocs.Current, runtime.GetAtomizedName(113), runtime.GetAtomizedName(1));
                                while (!regionCodeFound && regionCodeSections.MoveNext()) {
                                    regionCodeRows.Create(regionCodeSections.Current, runtime.GetAtomizedName(114), runtime.GetAtomizedName(1));
                                    while (!regionCodeFound && regionCodeRows.MoveNext()) {
                                        regionCodeRow = SyncToNavigator(regionCodeRow, regionCodeRows.Current);
                                        if (regionCodeRow.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) && string.Equals(regionCodeRow.Value, rowRef.Value)) {
                                            regionCatalogoIter.Create(regionCodeRows.Current, runtime.GetAtomizedName(115), runtime.GetAtomizedName(1));
                                            while (!regionCodeFound && regionCatalogoIter.MoveNext()) {
                                                regionCodiceCatalogoIter.Create(regionCatalogoIter.Current, runtime.GetAtomizedName(117), runtime.GetAtomizedName(1));
                                                if (regionCodiceCatalogoIter.MoveNext()) {
                                                    regionCodeText = regionCodiceCatalogoIter.Current.Value;
                                                    regionCodeFound = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else {
                            regionCodeText = prodCode.Value;
                        }
                        output.WriteStringUnchecked(regionCodeText);
                    }
                    else if (string.Equals(codRegione.Value, "160")) {
                        if (prodCode.Value.Length > 0 && !XsltFunctions.StartsWith(prodCode.Value, "MW") && !XsltFunctions.StartsWith(prodCode.Value, "DRG")) {
                            prodCodeSeq = XmlQueryNodeSequence.CreateOrReuse(prodCodeSeq, prodCode);
                            WriteReplaced(runtime, prodCodeSeq, ".", "");
                        }
                    }
                    else if (prodCode.Value.Length > 0 && !XsltFunctions.StartsWith(prodCode.Value, "MW") && !XsltFunctions.StartsWith(prodCode.Value, "DRG")) {
                        output.StartElementContentUnchecked();
                        output.WriteStringUnchecked(prodCode.Value);
                    }
                    // Closes CodProdPrest in all three region branches. The start tag was written
                    // before the codRegione test.
                    output.WriteEndElement();
                }
                // Row details receive the current row node together with the resolved product code
                // and the row key. Their output therefore goes inside this Prescrizione element,
                // after CodProdPrest.
                publ_dettaglio_riga(runtime, prestazioneIter.Current, prodCode, rowRef, marca_urg_u, marca_urg_p, marca_urg_d, marca_urg_b, marca_sra, marca_sra_r, marca_sra_s, urgenza, farmaci_stampa_icd9, farmaci_lista_antibiotici, farmaci_lista_56, opzione_icd9, codEsenzione, referring_doctor_contratto, io_id_paziente, codRegione, motivo, codice_pacc, testata_2, piano_AIFA, tipo_indirizzo, tipo_impegnativa, marca_non_esente, marca_r, diagnosi, marca_urg, nota_cuf_1, nota_cuf_2);
                output.WriteEndElement();
            }
        }
        // Runs once, after all the rows, so its output follows the last Prescrizione element.
        WriteAltrePrestazioni(runtime, impegnativa, marca_urg_u, marca_urg_p, marca_urg_d, marca_urg_b, marca_sra, marca_sra_r, marca_sra_s, urgenza, farmaci_stampa_icd9, farmaci_lista_antibiotici, farmaci_lista_56, opzione_icd9, codEsenzione, referring_doctor_contratto, io_id_paziente, codRegione, motivo, codice_pacc, testata_2, piano_AIFA, tipo_indirizzo, tipo_impegnativa, marca_non_esente, marca_r, diagnosi, marca_urg, nota_cuf_1, nota_cuf_2);
    }

    /// <summary>
    /// Writes the DescrProdPrest and Quantita elements for one row and then hands over to
    /// WriteGruppoEquival, passing the shared block in its original order.
    /// </summary>
    private static void WriteDescrProdPrest(XmlQueryRuntime runtime, XPathNavigator prescription, XPathNavigator solo_principio_attivo, XPathNavigator motivo_per_non_sostituibile, XPathNavigator non_sostituibile, IList<XPathNavigator> nome_prescrizione, XPathNavigator codice_nomenclatore_tariffario, XPathNavigator io_id_prescrizione, XPathNavigator nota_cuf, double num_riga, XPathNavigator nota_cuf_2, XPathNavigator nota_cuf_1, XPathNavigator marca_urg, XPathNavigator diagnosi, XPathNavigator marca_r, XPathNavigator marca_non_esente, XPathNavigator tipo_impegnativa, XPathNavigator tipo_indirizzo, XPathNavigator piano_AIFA, XPathNavigator testata_2, XPathNavigator codice_pacc, XPathNavigator motivo, XPathNavigator codRegione, XPathNavigator io_id_paziente, XPathNavigator referring_doctor_contratto, XPathNavigator codEsenzione, XPathNavigator opzione_icd9, XPathNavigator farmaci_lista_56, XPathNavigator farmaci_lista_antibiotici, XPathNavigator farmaci_stampa_icd9, XPathNavigator urgenza, XPathNavigator marca_sra_s, XPathNavigator marca_sra_r, XPathNavigator marca_sra, XPathNavigator marca_urg_b, XPathNavigator marca_urg_d, XPathNavigator marca_urg_p, XPathNavigator marca_urg_u) {
        XmlQueryOutput output = runtime.Output;
        output.WriteStartElementLocalName("DescrProdPrest");
        // For "F", the description comes straight from nome_prescrizione. For "A" and "V",
        // CollectPrescriptionNodes is called with the same section and row names that
        // WritePrestazioni scans for that type, keyed by io_id_prescrizione. For any other value
        // DescrProdPrest is left empty.
        if (string.Equals(tipo_impegnativa.Value, "F")) {
            WriteStringValue(runtime, nome_prescrizione);
        }
        else if (string.Equals(tipo_impegnativa.Value, "A")) {
            WriteStringValue(runtime, CollectPrescriptionNodes(runtime, prescription, 83, 84, io_id_prescrizione.Value, 63, -1));
        }
        else if (string.Equals(tipo_impegnativa.Value, "V")) {
            WriteStringValue(runtime, CollectPrescriptionNodes(runtime, prescription, 113, 114, io_id_prescrizione.Value, 63, -1));
        }
        output.WriteEndElement();
        // Quantita is always written, taking its text from the row's named child through
        // ChildText. It is empty-tagged only if that text is empty.
        output.WriteStartElementLocalName("Quantita");
        output.StartElementContentUnchecked();
        output.WriteStringUnchecked(ChildText(runtime, prescription, 69).Value);
        output.WriteEndElement();
        // Called after Quantita, so the equivalence-group output follows the quantity inside the
        // row. num_riga and the row-specific navigators are passed after the shared block.
        WriteGruppoEquival(runtime, prescription, marca_urg_u, marca_urg_p, marca_urg_d, marca_urg_b, marca_sra, marca_sra_r, marca_sra_s, urgenza, farmaci_stampa_icd9, farmaci_lista_antibiotici, farmaci_lista_56, opzione_icd9, codEsenzione, referring_doctor_contratto, io_id_paziente, codRegione, motivo, codice_pacc, testata_2, piano_AIFA, tipo_indirizzo, tipo_impegnativa, marca_non_esente, marca_r, diagnosi, marca_urg, nota_cuf_1, nota_cuf_2, num_riga, nota_cuf, io_id_prescrizione, codice_nomenclatore_tariffario, nome_prescrizione, non_sostituibile, motivo_per_non_sostituibile, solo_principio_attivo);
    }
}
