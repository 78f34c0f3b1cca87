/*
 * Writes one Prescrizione element for each riga node of impegnativa into the runtime's
 * XmlQueryOutput, filling it with a CodProdPrest code, a description, a quantity, twelve empty
 * placeholder elements, a catalog code and a TipoAccesso value. WriteAltrePrestazioni walks the
 * rows, reads each row's attribute 61 as its id, and looks that id up across the whole document to
 * find the code. It then hands control to publ_riga, which forwards to publ_dettaglio_riga, which
 * ends by calling WritePrestazioneTipoAccesso. The same long list of XPathNavigator parameters is
 * passed along each step of that chain. Each lookup reuses local iterators and a found flag that
 * is reset before the search starts.
 */
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Xsl;
using System.Xml.Xsl.Runtime;
using System.Xml.XPath;

public static partial class MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF
{
    
    /// <summary>
    /// Nested loops visit each child of impegnativa with atomized name 120, then each of its
    /// children with name 121, and every such riga yields one Prescrizione element. CodProdPrest is
    /// written only when tipo_impegnativa is "A" or "V"; for any other value the Prescrizione gets
    /// no CodProdPrest, but publ_riga still writes the remaining children before the element is
    /// closed.
    /// </summary>
    private static void WriteAltrePrestazioni(XmlQueryRuntime runtime, XPathNavigator impegnativa, XPathNavigator marca_urg_u, XPathNavigator marca_urg_p, XPathNavigator marca_urg_d, XPathNavigator marca_urg_b, XPathNavigator marca_sra, XPathNavigator marca_sra_r, XPathNavigator marca_sra_s, XPathNavigator urgenza, XPathNavigator farmaci_stampa_icd9, XPathNavigator farmaci_lista_antibiotici, XPathNavigator farmaci_lista_56, XPathNavigator opzione_icd9, XPathNavigator codEsenzione, XPathNavigator referring_doctor_contratto, XPathNavigator io_id_paziente, XPathNavigator codRegione, XPathNavigator motivo, XPathNavigator codice_pacc, XPathNavigator testata_2, XPathNavigator piano_AIFA, XPathNavigator tipo_indirizzo, XPathNavigator tipo_impegnativa, XPathNavigator marca_non_esente, XPathNavigator marca_r, XPathNavigator diagnosi, XPathNavigator marca_urg, XPathNavigator nota_cuf_1, XPathNavigator nota_cuf_2) {
        ElementContentIterator prescrizioneIter = default(ElementContentIterator);
        ElementContentIterator rigaIter = default(ElementContentIterator);
        XPathNavigator rigaNav = default(XPathNavigator);
        ElementContentIterator docIter = default(ElementContentIterator);
        ElementContentIterator sectionIter = default(ElementContentIterator);
        ElementContentIterator rowIter = default(ElementContentIterator);
        XPathNavigator rootNav = default(XPathNavigator);
        XPathNavigator rowNav = default(XPathNavigator);
        ElementContentIterator codiceIter = default(ElementContentIterator);
        ElementContentIterator ricettaIter = default(ElementContentIterator);
        ElementContentIterator noteIter = default(ElementContentIterator);
        ElementContentIterator catalogoIter = default(ElementContentIterator);
        XmlQueryNodeSequence codiceSeq = default(XmlQueryNodeSequence);
        bool found;
        // output is read once, and this method starts no fragment, so it stays the writer for the
        // whole walk.
        XmlQueryOutput output = runtime.Output;
        // ElementContentIterator is a struct, so each Create resets it in place. The same iterator
        // variables are reused by every search below, so one search must be finished with them
        // before the next begins.
        prescrizioneIter.Create(impegnativa, runtime.GetAtomizedName(120), runtime.GetAtomizedName(1));
        while (prescrizioneIter.MoveNext()) {
            rigaIter.Create(prescrizioneIter.Current, runtime.GetAtomizedName(121), runtime.GetAtomizedName(1));
            while (rigaIter.MoveNext()) {
                output.WriteStartElementLocalName("Prescrizione");
                output.WriteNamespaceDeclaration("tool", "http://www.clinictools.example/xslt-tools");
                // A separate navigator is synced to the row because MoveToAttribute moves the
                // navigator it is called on, and moving rigaIter.Current itself could disturb the
                // iteration.
                rigaNav = SyncToNavigator(rigaNav, rigaIter.Current);
                // The attribute 61 value, or an empty string when the row has none, is wrapped as
                // a text fragment so it can be compared through Value and passed on as an
                // XPathNavigator.
                XPathNavigator idRiga = runtime.TextRtfConstruction(rigaNav.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) ? rigaNav.Value : "", "file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl");

                // Searches the whole document, from the root down through names 5, 83 and 84, for
                // the first row whose attribute 61 equals idRiga, and takes that row's first
                // name-112 child. The found flag stops all three loops at once. A matching row
                // with no such child does not end the search, so a later matching row can still
                // supply the code. With no match, codice stays empty.
                string codice = "";
                found = false;
                rootNav = SyncToNavigator(rootNav, rigaIter.Current);
                // Moving to the root makes the search cover the whole document rather than only
                // what lies below the current riga.
                rootNav.MoveToRoot();
                docIter.Create(rootNav, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
                while (!found && docIter.MoveNext()) {
                    sectionIter.Create(docIter.Current, runtime.GetAtomizedName(83), runtime.GetAtomizedName(1));
                    while (!found && sectionIter.MoveNext()) {
                        rowIter.Create(sectionIter.Current, runtime.GetAtomizedName(84), runtime.GetAtomizedName(1));
                        while (!found && rowIter.MoveNext()) {
                            rowNav = SyncToNavigator(rowNav, rowIter.Current);
                            // A row without attribute 61 never matches, even when idRiga is empty,
                            // but a row whose attribute is empty does match an empty idRiga. The
                            // comparison is ordinal and case-sensitive.
                            if (rowNav.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) && string.Equals(rowNav.Value, idRiga.Value)) {
                                codiceIter.Create(rowIter.Current, runtime.GetAtomizedName(112), runtime.GetAtomizedName(1));
                                if (codiceIter.MoveNext()) {
                                    codice = codiceIter.Current.Value;
                                    found = true;
                                }
                            }
                        }
                    }
                }
                // The found code is wrapped as a text fragment, tested by the code checks below,
                // and passed to publ_riga as codice_nomenclatore_tariffario.
                XPathNavigator codiceNav = runtime.TextRtfConstruction(codice, "file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl");

                // For "A", region "170" first looks for a REF_170000 note on the matching row and
                // otherwise uses codice; region "160" writes codice with its dots removed; any
                // other region writes codice unchanged. In the "160" and other-region cases, a
                // codice that is empty or starts with "MW" or "DRG" leaves CodProdPrest without
                // text.
                if (string.Equals(tipo_impegnativa.Value, "A")) {
                    output.WriteStartElementLocalName("CodProdPrest");
                    if (string.Equals(codRegione.Value, "170")) {
                        // Content is opened before the search so that the string chosen below can
                        // be written with the unchecked call.
                        output.StartElementContentUnchecked();
                        // hasNotaRef becomes true at the first name-116 element whose value is
                        // exactly "REF_170000", found under a name-115 child of a row whose
                        // attribute 61 matches idRiga. All loops stop as soon as it is set.
                        bool hasNotaRef = false;
                        rootNav = SyncToNavigator(rootNav, rigaIter.Current);
                        rootNav.MoveToRoot();
                        docIter.Create(rootNav, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
                        while (!hasNotaRef && docIter.MoveNext()) {
                            sectionIter.Create(docIter.Current, runtime.GetAtomizedName(83), runtime.GetAtomizedName(1));
                            while (!hasNotaRef && sectionIter.MoveNext()) {
                                rowIter.Create(sectionIter.Current, runtime.GetAtomizedName(84), runtime.GetAtomizedName(1));
                                while (!hasNotaRef && rowIter.MoveNext()) {
                                    rowNav = SyncToNavigator(rowNav, rowIter.Current);
                                    if (rowNav.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) && string.Equals(rowNav.Value, idRiga.Value)) {
                                        ricettaIter.Create(rowIter.Current, runtime.GetAtomizedName(115), runtime.GetAtomizedName(1));
                                        while (!hasNotaRef && ricettaIter.MoveNext()) {
                                            noteIter.Create(ricettaIter.Current, runtime.GetAtomizedName(116), runtime.GetAtomizedName(1));
                                            while (!hasNotaRef && noteIter.MoveNext()) {
                                                hasNotaRef = string.Equals(noteIter.Current.Value, "REF_170000");
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        string codProdPrest;
                        // When the note is present, the code is the first name-117 element under
                        // any name-115 child of a matching row, in document order. If there is
                        // none, an empty string is written and the code does not fall back to
                        // codice. Without the note, codice is used, and it may itself be empty.
                        if (hasNotaRef) {
                            codProdPrest = "";
                            // found is reset here because the codice search above may have left it
                            // true, which would skip this search entirely.
                            found = false;
                            rootNav = SyncToNavigator(rootNav, rigaIter.Current);
                            rootNav.MoveToRoot();
                            docIter.Create(rootNav, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
                            while (!found && docIter.MoveNext()) {
                                sectionIter.Create(docIter.Current, runtime.GetAtomizedName(83), runtime.GetAtomizedName(1));
                                while (!found && sectionIter.MoveNext()) {
                                    rowIter.Create(sectionIter.Current, runtime.GetAtomizedName(84), runtime.GetAtomizedName(1));
                                    while (!found && rowIter.MoveNext()) {
                                        rowNav = SyncToNavigator(rowNav, rowIter.Current);
                                        if (rowNav.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) && string.Equals(rowNav.Value, idRiga.Value)) {
                                            ricettaIter.Create(rowIter.Current, runtime.GetAtomizedName(115), runtime.GetAtomizedName(1));
                                            while (!found && ricettaIter.MoveNext()) {
                                                catalogoIter.Create(ricettaIter.Current, runtime.GetAtomizedName(117), runtime.GetAtomizedName(1));
                                                // Only the first name-117 child of each ricetta is
                                                // examined; a ricetta lacking one lets the loop move
                                                // on to the next ricetta.
                                                if (catalogoIter.MoveNext()) {
                                                    codProdPrest = catalogoIter.Current.Value;
                                                    found = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        } else {
                            codProdPrest = codiceNav.Value;
                        }
                        output.WriteStringUnchecked(codProdPrest);
                    } else if (string.Equals(codRegione.Value, "160")) {
                        // codiceSeq holds only codiceNav and is reused across rows through
                        // CreateOrReuse. WriteReplaced removes every "." from the value FirstValue
                        // takes from it, so "89.7" would become "897", while "MW12" or "DRG5" is
                        // skipped. On this path the checked WriteString inside WriteReplaced is
                        // used, because no StartElementContentUnchecked call has been made here.
                        if (codiceNav.Value.Length > 0 && !XsltFunctions.StartsWith(codiceNav.Value, "MW") && !XsltFunctions.StartsWith(codiceNav.Value, "DRG")) {
                            codiceSeq = XmlQueryNodeSequence.CreateOrReuse(codiceSeq, codiceNav);
                            WriteReplaced(runtime, codiceSeq, ".", "");
                        }
                    } else if (codiceNav.Value.Length > 0 && !XsltFunctions.StartsWith(codiceNav.Value, "MW") && !XsltFunctions.StartsWith(codiceNav.Value, "DRG")) {
                        // Codes outside the "170" and "160" regions are written unchanged, so
                        // "89.7" stays "89.7".
                        output.StartElementContentUnchecked();
                        output.WriteStringUnchecked(codiceNav.Value);
                    }
                    
                    // CodProdPrest is closed on every branch, so the element appears in the output
                    // even when no text was written into it.
                    output.WriteEndElement();
                } else if (string.Equals(tipo_impegnativa.Value, "V")) {
                    // The "V" path mirrors "A" except that the note and catalog searches walk
                    // section and row names 113 and 114 instead of 83 and 84. codice itself was
                    // still found under names 83 and 84.
                    output.WriteStartElementLocalName("CodProdPrest");
                    if (string.Equals(codRegione.Value, "170")) {
                        output.StartElementContentUnchecked();
                        bool hasNotaRef = false;
                        rootNav = SyncToNavigator(rootNav, rigaIter.Current);
                        rootNav.MoveToRoot();
                        docIter.Create(rootNav, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
                        while (!hasNotaRef && docIter.MoveNext()) {
                            sectionIter.Create(docIter.Current, runtime.GetAtomizedName(113), runtime.GetAtomizedName(1));
                            while (!hasNotaRef && sectionIter.MoveNext()) {
                                rowIter.Create(sectionIter.Current, runtime.GetAtomizedName(114), runtime.GetAtomizedName(1));
                                while (!hasNotaRef && rowIter.MoveNext()) {
                                    rowNav = SyncToNavigator(rowNav, rowIter.Current);
                                    if (rowNav.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) && string.Equals(rowNav.Value, idRiga.Value)) {
                                        ricettaIter.Create(rowIter.Current, runtime.GetAtomizedName(115), runtime.GetAtomizedName(1));
                                        while (!hasNotaRef && ricettaIter.MoveNext()) {
                                            noteIter.Create(ricettaIter.Current, runtime.GetAtomizedName(116), runtime.GetAtomizedName(1));
                                            while (!hasNotaRef && noteIter.MoveNext()) {
                                                hasNotaRef = string.Equals(noteIter.Current.Value, "REF_170000");
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        string codProdPrest;
                        if (hasNotaRef) {
                            codProdPrest = "";
                            found = false;
                            // As in the "A" path, found is reset before this search and the first
                            // name-117 element in document order wins.
                            rootNav = SyncToNavigator(rootNav, rigaIter.Current);
                            rootNav.MoveToRoot();
                            docIter.Create(rootNav, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
                            while (!found && docIter.MoveNext()) {
                                sectionIter.Create(docIter.Current, runtime.GetAtomizedName(113), runtime.GetAtomizedName(1));
                                while (!found && sectionIter.MoveNext()) {
                                    rowIter.Create(sectionIter.Current, runtime.GetAtomizedName(114), runtime.GetAtomizedName(1));
                                    while (!found && rowIter.MoveNext()) {
                                        rowNav = SyncToNavigator(rowNav, rowIter.Current);
                                        if (rowNav.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) && string.Equals(rowNav.Value, idRiga.Value)) {
                                            ricettaIter.Create(rowIter.Current, runtime.GetAtomizedName(115), runtime.GetAtomizedName(1));
                                            while (!found && ricettaIter.MoveNext()) {
                                                catalogoIter.Create(ricettaIter.Current, runtime.GetAtomizedName(117), runtime.GetAtomizedName(1));
                                                if (catalogoIter.MoveNext()) {
                                                    codProdPrest = catalogoIter.Current.Value;
                                                    found = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        } else {
                            codProdPrest = codiceNav.Value;
                        }
                        // An empty string is written when the note was present but no catalog
                        // element was found.
                        output.WriteStringUnchecked(codProdPrest);
                    } else if (string.Equals(codRegione.Value, "160")) {
                        if (codiceNav.Value.Length > 0 && !XsltFunctions.StartsWith(codiceNav.Value, "MW") && !XsltFunctions.StartsWith(codiceNav.Value, "DRG")) {
                            codiceSeq = XmlQueryNodeSequence.CreateOrReuse(codiceSeq, codiceNav);
                            WriteReplaced(runtime, codiceSeq, ".", "");
                        }
                    } else if (codiceNav.Value.Length > 0 && !XsltFunctions.StartsWith(codiceNav.Value, "MW") && !XsltFunctions.StartsWith(codiceNav.Value, "DRG")) {
                        output.StartElementContentUnchecked();
                        output.WriteStringUnchecked(codiceNav.Value);
                    }
                    
                    output.WriteEndElement();
                }
                
                // Writes the remaining Prescrizione children after CodProdPrest. publ_riga
                // receives codiceNav as codice_nomenclatore_tariffario and idRiga as
                // io_id_prescrizione; every other argument is passed through unchanged.
                publ_riga(runtime, rigaIter.Current, codiceNav, idRiga, nota_cuf_2, nota_cuf_1, marca_urg, diagnosi, marca_r, marca_non_esente, tipo_impegnativa, tipo_indirizzo, piano_AIFA, testata_2, codice_pacc, motivo, codRegione, io_id_paziente, referring_doctor_contratto, codEsenzione, opzione_icd9, farmaci_lista_56, farmaci_lista_antibiotici, farmaci_stampa_icd9, urgenza, marca_sra_s, marca_sra_r, marca_sra, marca_urg_b, marca_urg_d, marca_urg_p, marca_urg_u);
                // Closes the Prescrizione opened at the start of this riga. It must come after
                // publ_riga so that those children nest inside it.
                output.WriteEndElement();
            }
        }
    }
    
    /// <summary>
    /// Forwards every argument by name to publ_dettaglio_riga in a different parameter order, so
    /// its output is exactly what publ_dettaglio_riga writes.
    /// </summary>
    private static void publ_riga(XmlQueryRuntime runtime, XPathNavigator row, XPathNavigator codice_nomenclatore_tariffario, XPathNavigator io_id_prescrizione, XPathNavigator nota_cuf_2, XPathNavigator nota_cuf_1, XPathNavigator marca_urg, XPathNavigator diagnosi, XPathNavigator marca_r, XPathNavigator marca_non_esente, XPathNavigator tipo_impegnativa, XPathNavigator tipo_indirizzo, XPathNavigator piano_AIFA, XPathNavigator testata_2, XPathNavigator codice_pacc, XPathNavigator motivo, XPathNavigator codRegione, XPathNavigator io_id_paziente, XPathNavigator referring_doctor_contratto, XPathNavigator codEsenzione, XPathNavigator opzione_icd9, XPathNavigator farmaci_lista_56, XPathNavigator farmaci_lista_antibiotici, XPathNavigator farmaci_stampa_icd9, XPathNavigator urgenza, XPathNavigator marca_sra_s, XPathNavigator marca_sra_r, XPathNavigator marca_sra, XPathNavigator marca_urg_b, XPathNavigator marca_urg_d, XPathNavigator marca_urg_p, XPathNavigator marca_urg_u) {
        publ_dettaglio_riga(runtime, row, codice_nomenclatore_tariffario, io_id_prescrizione, marca_urg_u, marca_urg_p, marca_urg_d, marca_urg_b, marca_sra, marca_sra_r, marca_sra_s, urgenza, farmaci_stampa_icd9, farmaci_lista_antibiotici, farmaci_lista_56, opzione_icd9, codEsenzione, referring_doctor_contratto, io_id_paziente, codRegione, motivo, codice_pacc, testata_2, piano_AIFA, tipo_indirizzo, tipo_impegnativa, marca_non_esente, marca_r, diagnosi, marca_urg, nota_cuf_1, nota_cuf_2);
    }
    
    /// <summary>
    /// Writes these elements as siblings inside the element the caller has open, in this order:
    /// DescrProdPrest, Quantita, twelve empty placeholders, CodCatalogoPrescr, and then TipoAccesso
    /// through WritePrestazioneTipoAccesso. The description, catalog code and TipoAccesso value
    /// come from document-wide searches for rows whose attribute 61 equals io_id_prescrizione.
    /// Quantita is read from row directly.
    /// </summary>
    private static void publ_dettaglio_riga(XmlQueryRuntime runtime, XPathNavigator row, XPathNavigator codice_nomenclatore_tariffario, XPathNavigator io_id_prescrizione, XPathNavigator marca_urg_u, XPathNavigator marca_urg_p, XPathNavigator marca_urg_d, XPathNavigator marca_urg_b, XPathNavigator marca_sra, XPathNavigator marca_sra_r, XPathNavigator marca_sra_s, XPathNavigator urgenza, XPathNavigator farmaci_stampa_icd9, XPathNavigator farmaci_lista_antibiotici, XPathNavigator farmaci_lista_56, XPathNavigator opzione_icd9, XPathNavigator codEsenzione, XPathNavigator referring_doctor_contratto, XPathNavigator io_id_paziente, XPathNavigator codRegione, XPathNavigator motivo, XPathNavigator codice_pacc, XPathNavigator testata_2, XPathNavigator piano_AIFA, XPathNavigator tipo_indirizzo, XPathNavigator tipo_impegnativa, XPathNavigator marca_non_esente, XPathNavigator marca_r, XPathNavigator diagnosi, XPathNavigator marca_urg, XPathNavigator nota_cuf_1, XPathNavigator nota_cuf_2) {
        XmlQueryNodeSequence descrSeq = default(XmlQueryNodeSequence);
        ElementContentIterator docIter = default(ElementContentIterator);
        ElementContentIterator sectionIter = default(ElementContentIterator);
        ElementContentIterator rowIter = default(ElementContentIterator);
        XPathNavigator rootNav = default(XPathNavigator);
        XPathNavigator rowNav = default(XPathNavigator);
        ElementContentIterator descrIter = default(ElementContentIterator);
        ElementContentIterator quantitaIter = default(ElementContentIterator);
        ElementContentIterator ricettaIter = default(ElementContentIterator);
        ElementContentIterator catalogoIter = default(ElementContentIterator);
        ElementContentIterator dettaglioIter = default(ElementContentIterator);
        bool found;
        XmlQueryOutput output = runtime.Output;
        output.WriteStartElementLocalName("DescrProdPrest");
        output.WriteNamespaceDeclarationUnchecked("tool", "http://www.clinictools.example/xslt-tools");
        output.StartElementContentUnchecked();
        // descrOutput keeps the outer writer, because StartRtfConstruction replaces output with a
        // writer that builds a temporary fragment. The description is built in that fragment and
        // then copied into DescrProdPrest as one string.
        XmlQueryOutput descrOutput = output;
        runtime.StartRtfConstruction("file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl", out output);
        // descrSeq collects clones of every name-63 child of every matching row, in document
        // order. Unlike the other searches, this one does not stop at the first match.
        descrSeq = XmlQueryNodeSequence.CreateOrReuse(descrSeq);
        rootNav = SyncToNavigator(rootNav, row);
        rootNav.MoveToRoot();
        docIter.Create(rootNav, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
        while (docIter.MoveNext()) {
            sectionIter.Create(docIter.Current, runtime.GetAtomizedName(83), runtime.GetAtomizedName(1));
            while (sectionIter.MoveNext()) {
                rowIter.Create(sectionIter.Current, runtime.GetAtomizedName(84), runtime.GetAtomizedName(1));
                while (rowIter.MoveNext()) {
                    rowNav = SyncToNavigator(rowNav, rowIter.Current);
                    if (rowNav.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) && string.Equals(rowNav.Value, io_id_prescrizione.Value)) {
                        descrIter.Create(rowIter.Current, runtime.GetAtomizedName(63), runtime.GetAtomizedName(1));
                        while (descrIter.MoveNext()) {
                            // Clones are stored so that the kept nodes stay in place while
                            // descrIter moves on.
                            descrSeq.AddClone(descrIter.Current);
                        }
                    }
                }
            }
        }
        // WriteStringValue writes through runtime.Output, which at this point is the fragment
        // writer, so the text goes into the temporary fragment.
        WriteStringValue(runtime, descrSeq);
        // EndRtfConstruction returns the finished fragment and sets output back to the outer
        // writer. The fragment's string value is then written into DescrProdPrest through the
        // saved writer.
        descrOutput.WriteStringUnchecked(runtime.EndRtfConstruction(out output).Value);
        // This closes DescrProdPrest on the restored outer writer. It must follow
        // EndRtfConstruction, or it would close an element in the fragment instead.
        output.WriteEndElement();
        output.WriteStartElementLocalName("Quantita");
        output.WriteNamespaceDeclarationUnchecked("tool", "http://www.clinictools.example/xslt-tools");
        output.StartElementContentUnchecked();
        // Quantita takes the first name-69 child of row itself rather than doing a document-wide
        // lookup. A row without one yields an empty Quantita.
        quantitaIter.Create(row, runtime.GetAtomizedName(69), runtime.GetAtomizedName(1));
        output.WriteStringUnchecked(quantitaIter.MoveNext() ? quantitaIter.Current.Value : "");
        output.WriteEndElement();
        // These twelve placeholders carry only the tool namespace declaration and no content, so
        // each is written as an empty element in a fixed order.
        output.WriteStartElementLocalName("CodGruppoEquival");
        output.WriteNamespaceDeclarationUnchecked("tool", "http://www.clinictools.example/xslt-tools");
        output.WriteEndElement();
        output.WriteStartElementLocalName("DescrGruppoEquival");
        output.WriteNamespaceDeclarationUnchecked("tool", "http://www.clinictools.example/xslt-tools");
        output.WriteEndElement();
        output.WriteStartElementLocalName("Catalog");
        output.WriteNamespaceDeclarationUnchecked("tool", "http://www.clinictools.example/xslt-tools");
        output.WriteEndElement();
        output.WriteStartElementLocalName("DescrizioneSpecialistica");
        output.WriteNamespaceDeclarationUnchecked("tool", "http://www.clinictools.example/xslt-tools");
        output.WriteEndElement();
        output.WriteStartElementLocalName("TestoLibero");
        output.WriteNamespaceDeclarationUnchecked("tool", "http://www.clinictools.example/xslt-tools");
        output.WriteEndElement();
        output.WriteStartElementLocalName("DescrTestoLiberoNote");
        output.WriteNamespaceDeclarationUnchecked("tool", "http://www.clinictools.example/xslt-tools");
        output.WriteEndElement();
        output.WriteStartElementLocalName("NonSost");
        output.WriteNamespaceDeclarationUnchecked("tool", "http://www.clinictools.example/xslt-tools");
        output.WriteEndElement();
        output.WriteStartElementLocalName("MotivazNote");
        output.WriteNamespaceDeclarationUnchecked("tool", "http://www.clinictools.example/xslt-tools");
        output.WriteEndElement();
        output.WriteStartElementLocalName("CodMotivazione");
        output.WriteNamespaceDeclarationUnchecked("tool", "http://www.clinictools.example/xslt-tools");
        output.WriteEndElement();
        output.WriteStartElementLocalName("NotaProd");
        output.WriteNamespaceDeclarationUnchecked("tool", "http://www.clinictools.example/xslt-tools");
        output.WriteEndElement();
        output.WriteStartElementLocalName("Prescrizione1");
        output.WriteNamespaceDeclarationUnchecked("tool", "http://www.clinictools.example/xslt-tools");
        output.WriteEndElement();
        output.WriteStartElementLocalName("Prescrizione2");
        output.WriteNamespaceDeclarationUnchecked("tool", "http://www.clinictools.example/xslt-tools");
        output.WriteEndElement();
        output.WriteStartElementLocalName("CodCatalogoPrescr");
        output.WriteNamespaceDeclarationUnchecked("tool", "http://www.clinictools.example/xslt-tools");
        output.StartElementContentUnchecked();
        // This uses the same first-match rule as the catalog search in WriteAltrePrestazioni, but
        // keyed on io_id_prescrizione and always over names 83 and 84. The first name-117 element
        // under a name-115 child of a matching row wins; otherwise an empty string is written.
        string codCatalogo = "";
        found = false;
        rootNav = SyncToNavigator(rootNav, row);
        rootNav.MoveToRoot();
        docIter.Create(rootNav, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
        while (!found && docIter.MoveNext()) {
            sectionIter.Create(docIter.Current, runtime.GetAtomizedName(83), runtime.GetAtomizedName(1));
            while (!found && sectionIter.MoveNext()) {
                rowIter.Create(sectionIter.Current, runtime.GetAtomizedName(84), runtime.GetAtomizedName(1));
                while (!found && rowIter.MoveNext()) {
                    rowNav = SyncToNavigator(rowNav, rowIter.Current);
                    if (rowNav.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) && string.Equals(rowNav.Value, io_id_prescrizione.Value)) {
                        ricettaIter.Create(rowIter.Current, runtime.GetAtomizedName(115), runtime.GetAtomizedName(1));
                        while (!found && ricettaIter.MoveNext()) {
                            catalogoIter.Create(ricettaIter.Current, runtime.GetAtomizedName(117), runtime.GetAtomizedName(1));
                            if (catalogoIter.MoveNext()) {
                                codCatalogo = catalogoIter.Current.Value;
                                found = true;
                            }
                        }
                    }
                }
            }
        }
        output.WriteStringUnchecked(codCatalogo);
        output.WriteEndElement();
        // This is a fresh search for the first name-122 child of a matching row. found must be
        // reset first, since the catalog search may have left it true and would then skip this
        // loop entirely.
        string dettaglio = "";
        found = false;
        rootNav = SyncToNavigator(rootNav, row);
        rootNav.MoveToRoot();
        docIter.Create(rootNav, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
        while (!found && docIter.MoveNext()) {
            sectionIter.Create(docIter.Current, runtime.GetAtomizedName(83), runtime.GetAtomizedName(1));
            while (!found && sectionIter.MoveNext()) {
                rowIter.Create(sectionIter.Current, runtime.GetAtomizedName(84), runtime.GetAtomizedName(1));
                while (!found && rowIter.MoveNext()) {
                    rowNav = SyncToNavigator(rowNav, rowIter.Current);
                    if (rowNav.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) && string.Equals(rowNav.Value, io_id_prescrizione.Value)) {
                        dettaglioIter.Create(rowIter.Current, runtime.GetAtomizedName(122), runtime.GetAtomizedName(1));
                        if (dettaglioIter.MoveNext()) {
                            dettaglio = dettaglioIter.Current.Value;
                            found = true;
                        }
                    }
                }
            }
        }
        // The found value, or an empty string, is wrapped as a text fragment so it can be passed
        // as the dettaglio navigator.
        WritePrestazioneTipoAccesso(runtime, row, runtime.TextRtfConstruction(dettaglio, "file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl"), nota_cuf_2, nota_cuf_1, marca_urg, diagnosi, marca_r, marca_non_esente, tipo_impegnativa, tipo_indirizzo, piano_AIFA, testata_2, codice_pacc, motivo, codRegione, io_id_paziente, referring_doctor_contratto, codEsenzione, opzione_icd9, farmaci_lista_56, farmaci_lista_antibiotici, farmaci_stampa_icd9, urgenza, marca_sra_s, marca_sra_r, marca_sra, marca_urg_b, marca_urg_d, marca_urg_p, marca_urg_u, io_id_prescrizione, codice_nomenclatore_tariffario);
    }
    
    /// <summary>
    /// Writes a single TipoAccesso element whose text is the string value of dettaglio, with
    /// content opened before the text is written.
    /// </summary>
    private static void WritePrestazioneTipoAccesso(XmlQueryRuntime runtime, XPathNavigator row, XPathNavigator dettaglio, XPathNavigator nota_cuf_2, XPathNavigator nota_cuf_1, XPathNavigator marca_urg, XPathNavigator diagnosi, XPathNavigator marca_r, XPathNavigator marca_non_esente, XPathNavigator tipo_impegnativa, XPathNavigator tipo_indirizzo, XPathNavigator piano_AIFA, XPathNavigator testata_2, XPathNavigator codice_pacc, XPathNavigator motivo, XPathNavigator codRegione, XPathNavigator io_id_paziente, XPathNavigator referring_doctor_contratto, XPathNavigator codEsenzione, XPathNavigator opzione_icd9, XPathNavigator farmaci_lista_56, XPathNavigator farmaci_lista_antibiotici, XPathNavigator farmaci_stampa_icd9, XPathNavigator urgenza, XPathNavigator marca_sra_s, XPathNavigator marca_sra_r, XPathNavigator marca_sra, XPathNavigator marca_urg_b, XPathNavigator marca_urg_d, XPathNavigator marca_urg_p, XPathNavigator marca_urg_u, XPathNavigator io_id_prescrizione, XPathNavigator codice_nomenclatore_tariffario) {
        XmlQueryOutput output = runtime.Output;
        output.WriteStartElementLocalName("TipoAccesso");
        output.StartElementContentUnchecked();
        output.WriteStringUnchecked(dettaglio.Value);
        output.WriteEndElement();
    }
    
    // The text with every replace written as by.
    private static void WriteReplaced(XmlQueryRuntime runtime, IList<XPathNavigator> text, string replace, string by) {
        // string.Replace is ordinal and replaces every occurrence, so replace "." with by "" turns
        // "1.2.3" into "123". An empty replace string makes string.Replace throw an
        // ArgumentException.
        runtime.Output.WriteString(FirstValue(text).Replace(replace, by));
    }
    
    // The string value of the text.
    private static void WriteStringValue(XmlQueryRuntime runtime, IList<XPathNavigator> text) {
        // Because this writes through runtime.Output, text written while a fragment is being built
        // goes into that fragment rather than into the outer document.
        runtime.Output.WriteString(FirstValue(text));
    }
}
