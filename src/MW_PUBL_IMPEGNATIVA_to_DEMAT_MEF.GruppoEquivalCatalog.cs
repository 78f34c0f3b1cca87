/*
 * Writes a run of sibling output elements for one prescription row. WriteGruppoEquival emits
 * CodGruppoEquival and DescrGruppoEquival and then calls WriteCatalog. WriteCatalog emits Catalog,
 * builds two more text fragments and calls WriteRowNotes, which emits seven elements and passes
 * everything on to WritePrescrizione1And2. Most lookups start at the document root of the
 * prescription navigator, walk down a fixed three-level element path, and pick the row whose
 * attribute equals io_id_prescrizione. The parameter list is threaded through each step with its
 * order changed, so the elements appear in call order. Output is redirected with
 * StartRtfConstruction and EndRtfConstruction to gather text that is written into an element or
 * passed on later.
 */
#pragma warning disable 1591

    using System;
    using System.Collections.Generic;
    using System.Xml.Xsl;
    using System.Xml.Xsl.Runtime;
    using System.Xml.XPath;
    
    
    public static partial class MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF
    {
        /// <summary>
        /// Emits CodGruppoEquival and DescrGruppoEquival, each with the tool prefix declared. Both
        /// stay empty unless tipo_impegnativa is exactly "F" and motivo_per_non_sostituibile is not
        /// "4". In that case the code comes from child name 64 of the first matching row, and the
        /// description from child 65, or from child 66 when the description is longer than 200
        /// characters. It ends by calling WriteCatalog with the same inputs in a different order,
        /// so everything that method writes follows these two elements.
        /// </summary>
        private static void WriteGruppoEquival(XmlQueryRuntime runtime, XPathNavigator prescription, XPathNavigator marca_urg_u, XPathNavigator marca_urg_p, XPathNavigator marca_urg_d, XPathNavigator marca_urg_b, XPathNavigator marca_sra, XPathNavigator marca_sra_r, XPathNavigator marca_sra_s, XPathNavigator urgenza, XPathNavigator farmaci_stampa_icd9, XPathNavigator farmaci_lista_antibiotici, XPathNavigator farmaci_lista_56, XPathNavigator opzione_icd9, XPathNavigator codEsenzione, XPathNavigator referring_doctor_contratto, XPathNavigator io_id_paziente, XPathNavigator codRegione, XPathNavigator motivo, XPathNavigator codice_pacc, XPathNavigator testata_2, XPathNavigator piano_AIFA, XPathNavigator tipo_indirizzo, XPathNavigator tipo_impegnativa, XPathNavigator marca_non_esente, XPathNavigator marca_r, XPathNavigator diagnosi, XPathNavigator marca_urg, XPathNavigator nota_cuf_1, XPathNavigator nota_cuf_2, double num_riga, XPathNavigator nota_cuf, XPathNavigator io_id_prescrizione, XPathNavigator codice_nomenclatore_tariffario, IList<XPathNavigator> nome_prescrizione, XPathNavigator non_sostituibile, XPathNavigator motivo_per_non_sostituibile, XPathNavigator solo_principio_attivo)
        {
            // The four iterators are declared once and reused by every search below; each Create
            // call repositions an iterator on a new parent, so no state carries over from an
            // earlier search.
            ElementContentIterator _iter0 = default(ElementContentIterator);
            ElementContentIterator _iter1 = default(ElementContentIterator);
            ElementContentIterator _iter2 = default(ElementContentIterator);
            ElementContentIterator _iter3 = default(ElementContentIterator);
            XPathNavigator rootNav = default(XPathNavigator);
            XPathNavigator rowNav = default(XPathNavigator);
            XmlQueryNodeSequence descrSeq = default(XmlQueryNodeSequence);
            // Shared by every search in the method and reset to false before each one; each nested
            // loop tests it, so the first hit stops all levels at once.
            bool found;
            
            XmlQueryOutput _output = runtime.Output;
            // string.Equals on two strings compares ordinally and is case-sensitive, so only an
            // exact "F" selects the lookup branch; any other value, including "f", writes an empty
            // element.
            if (string.Equals(tipo_impegnativa.Value, "F")) {
                if (string.Equals(motivo_per_non_sostituibile.Value, "4")) {
                    // No StartElementContentUnchecked call comes between start and end here, so
                    // the element is written with only its namespace declaration and no text.
                    _output.WriteStartElementLocalName("CodGruppoEquival");
                    _output.WriteNamespaceDeclarationUnchecked("tool", "http://www.millewin.it/xslt-tools");
                    _output.WriteEndElement();
                }
                else {
                    _output.WriteStartElementLocalName("CodGruppoEquival");
                    _output.WriteNamespaceDeclarationUnchecked("tool", "http://www.millewin.it/xslt-tools");
                    // Closes the start tag after the namespace declaration so that text can
                    // follow; the namespace must be written before this call.
                    _output.StartElementContentUnchecked();
                    // Defaults to empty, so the element is still written, with no text, when no
                    // row matches or the matching row has no child 64.
                    string codGruppo = "";
                    found = false;
                    // rootNav is set to the position of prescription and then moved to the
                    // document root, so the search covers the whole document and not only the
                    // prescription subtree.
                    rootNav = SyncToNavigator(rootNav, prescription);
                    rootNav.MoveToRoot();
                    // Three nested levels: the root's children with name 5, their children with
                    // name 46, and their children with name 47, where each name-47 element is one
                    // candidate row. Index 1 is passed as the namespace name at every level.
                    _iter0.Create(rootNav, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
                    while (!found && _iter0.MoveNext()) {
                        _iter1.Create(_iter0.Current, runtime.GetAtomizedName(46), runtime.GetAtomizedName(1));
                        while (!found && _iter1.MoveNext()) {
                            _iter2.Create(_iter1.Current, runtime.GetAtomizedName(47), runtime.GetAtomizedName(1));
                            while (!found && _iter2.MoveNext()) {
                                // The attribute test moves rowNav onto the attribute; the child
                                // lookup below starts from _iter2.Current, which still points at
                                // the row element.
                                rowNav = SyncToNavigator(rowNav, _iter2.Current);
                                // A row matches only when it has attribute 61 and that attribute's
                                // text equals io_id_prescrizione exactly; rows without the
                                // attribute are skipped.
                                if (rowNav.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) &&
                                    string.Equals(rowNav.Value, io_id_prescrizione.Value)) {
                                    _iter3.Create(_iter2.Current, runtime.GetAtomizedName(64), runtime.GetAtomizedName(1));
                                    // Only the first name-64 child of the row is read. If the
                                    // matching row has none, found stays false and scanning goes
                                    // on, so a later row with the same id can still supply the
                                    // value.
                                    if (_iter3.MoveNext()) {
                                        codGruppo = _iter3.Current.Value;
                                        found = true;
                                    }
                                }
                            }
                        }
                    }
                    // Written whether or not a value was found, so in this branch the element
                    // always exists, possibly empty.
                    _output.WriteStringUnchecked(codGruppo);
                    _output.WriteEndElement();
                }
            }
            else {
                _output.WriteStartElementLocalName("CodGruppoEquival");
                _output.WriteNamespaceDeclarationUnchecked("tool", "http://www.millewin.it/xslt-tools");
                _output.WriteEndElement();
            }
            // Repeats the same two tests as the code element above, so the code and description
            // elements are either both filled from the lookup or both written empty.
            if (string.Equals(tipo_impegnativa.Value, "F")) {
                if (string.Equals(motivo_per_non_sostituibile.Value, "4")) {
                    _output.WriteStartElementLocalName("DescrGruppoEquival");
                    _output.WriteNamespaceDeclarationUnchecked("tool", "http://www.millewin.it/xslt-tools");
                    _output.WriteEndElement();
                }
                else {
                    // Same row search as for the code, but it reads child name 65 of the matching
                    // row.
                    string descrGruppo = "";
                    found = false;
                    rootNav = SyncToNavigator(rootNav, prescription);
                    rootNav.MoveToRoot();
                    _iter0.Create(rootNav, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
                    while (!found && _iter0.MoveNext()) {
                        _iter1.Create(_iter0.Current, runtime.GetAtomizedName(46), runtime.GetAtomizedName(1));
                        while (!found && _iter1.MoveNext()) {
                            _iter2.Create(_iter1.Current, runtime.GetAtomizedName(47), runtime.GetAtomizedName(1));
                            while (!found && _iter2.MoveNext()) {
                                rowNav = SyncToNavigator(rowNav, _iter2.Current);
                                if (rowNav.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) &&
                                    string.Equals(rowNav.Value, io_id_prescrizione.Value)) {
                                    _iter3.Create(_iter2.Current, runtime.GetAtomizedName(65), runtime.GetAtomizedName(1));
                                    if (_iter3.MoveNext()) {
                                        descrGruppo = _iter3.Current.Value;
                                        found = true;
                                    }
                                }
                            }
                        }
                    }
                    // The found description is wrapped as a text fragment so that its string value
                    // can be measured by the length check below.
                    XPathNavigator descrGruppoNav = runtime.TextRtfConstruction(descrGruppo, "file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl");
                    _output.WriteStartElementLocalName("DescrGruppoEquival");
                    _output.WriteNamespaceDeclarationUnchecked("tool", "http://www.millewin.it/xslt-tools");
                    _output.StartElementContentUnchecked();
                    // Keeps the writer for DescrGruppoEquival, because StartRtfConstruction
                    // replaces _output with a fragment writer; the final text reaches the element
                    // through descrOutput.
                    XmlQueryOutput descrOutput = _output;
                    runtime.StartRtfConstruction("file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl", out _output);
                    string descrText;
                    // The test is strictly greater than 200. A 200-character description is kept
                    // as is; a 250-character one is replaced by child 66 of the first matching row
                    // that has it, or by an empty string if none does.
                    if (descrGruppoNav.Value.Length > 200) {
                        descrText = "";
                        found = false;
                        rootNav = SyncToNavigator(rootNav, prescription);
                        rootNav.MoveToRoot();
                        _iter0.Create(rootNav, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
                        while (!found && _iter0.MoveNext()) {
                            _iter1.Create(_iter0.Current, runtime.GetAtomizedName(46), runtime.GetAtomizedName(1));
                            while (!found && _iter1.MoveNext()) {
                                _iter2.Create(_iter1.Current, runtime.GetAtomizedName(47), runtime.GetAtomizedName(1));
                                while (!found && _iter2.MoveNext()) {
                                    rowNav = SyncToNavigator(rowNav, _iter2.Current);
                                    if (rowNav.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) &&
                                        string.Equals(rowNav.Value, io_id_prescrizione.Value)) {
                                        // The only difference from the earlier searches is the
                                        // child name read from the matching row: 66 instead of 65.
                                        _iter3.Create(_iter2.Current, runtime.GetAtomizedName(66), runtime.GetAtomizedName(1));
                                        if (_iter3.MoveNext()) {
                                            descrText = _iter3.Current.Value;
                                            found = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                        descrText = descrGruppoNav.Value;
                    // CreateOrReuse fills descrSeq again instead of allocating a new sequence; the
                    // chosen text is handed to WriteStringValue while the fragment opened above is
                    // still active.
                    descrSeq = XmlQueryNodeSequence.CreateOrReuse(descrSeq, runtime.TextRtfConstruction(descrText, "file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl"));
                    WriteStringValue(runtime, descrSeq);
                    // EndRtfConstruction closes the fragment, restores _output and returns the
                    // fragment, whose string value becomes the text of DescrGruppoEquival.
                    descrOutput.WriteStringUnchecked(runtime.EndRtfConstruction(out _output).Value);
                    // Uses the restored _output to close DescrGruppoEquival, matching the start
                    // written through the same writer before the fragment began.
                    _output.WriteEndElement();
                }
            }
            else {
                _output.WriteStartElementLocalName("DescrGruppoEquival");
                _output.WriteNamespaceDeclarationUnchecked("tool", "http://www.millewin.it/xslt-tools");
                _output.WriteEndElement();
            }
            // Called after both elements are complete, so Catalog and everything written after it
            // follow DescrGruppoEquival in the output.
            WriteCatalog(runtime, prescription, solo_principio_attivo, motivo_per_non_sostituibile, non_sostituibile, nome_prescrizione, codice_nomenclatore_tariffario, io_id_prescrizione, nota_cuf, num_riga, nota_cuf_2, nota_cuf_1, marca_urg, diagnosi, marca_r, marca_non_esente, tipo_impegnativa, tipo_indirizzo, piano_AIFA, testata_2, codice_pacc, motivo, codRegione, io_id_paziente, referring_doctor_contratto, codEsenzione, opzione_icd9, farmaci_lista_56, farmaci_lista_antibiotici, farmaci_stampa_icd9, urgenza, marca_sra_s, marca_sra_r, marca_sra, marca_urg_b, marca_urg_d, marca_urg_p, marca_urg_u);
        }

        /// <summary>
        /// Writes the Catalog element and builds two fragments: a session count and a row code.
        /// These reach WriteRowNotes as numero_sedute and numero_nota, together with catalog.
        /// Catalog text comes only from codRegione "020" with tipo_impegnativa "A" or "V", and only
        /// when the matching row holds the value "REF_020000"; otherwise the element is empty. Type
        /// "A" searches rows along names 83 and 84, and type "V" along 113 and 114; both read the
        /// inner names 115, 116, 117 and 123.
        /// </summary>
        private static void WriteCatalog(XmlQueryRuntime runtime, XPathNavigator prescription, XPathNavigator solo_principio_attivo, XPathNavigator motivo_per_non_sostituibile, XPathNavigator non_sostituibile, IList<XPathNavigator> nome_prescrizione, XPathNavigator codice_nomenclatore_tariffario, XPathNavigator io_id_prescrizione, XPathNavigator nota_cuf, double num_riga, XPathNavigator nota_cuf_2, XPathNavigator nota_cuf_1, XPathNavigator marca_urg, XPathNavigator diagnosi, XPathNavigator marca_r, XPathNavigator marca_non_esente, XPathNavigator tipo_impegnativa, XPathNavigator tipo_indirizzo, XPathNavigator piano_AIFA, XPathNavigator testata_2, XPathNavigator codice_pacc, XPathNavigator motivo, XPathNavigator codRegione, XPathNavigator io_id_paziente, XPathNavigator referring_doctor_contratto, XPathNavigator codEsenzione, XPathNavigator opzione_icd9, XPathNavigator farmaci_lista_56, XPathNavigator farmaci_lista_antibiotici, XPathNavigator farmaci_stampa_icd9, XPathNavigator urgenza, XPathNavigator marca_sra_s, XPathNavigator marca_sra_r, XPathNavigator marca_sra, XPathNavigator marca_urg_b, XPathNavigator marca_urg_d, XPathNavigator marca_urg_p, XPathNavigator marca_urg_u) {
            ElementContentIterator _iter0 = default(ElementContentIterator);
            ElementContentIterator _iter1 = default(ElementContentIterator);
            ElementContentIterator _iter2 = default(ElementContentIterator);
            ElementContentIterator _iter3 = default(ElementContentIterator);
            ElementContentIterator _iter4 = default(ElementContentIterator);
            XPathNavigator rootNav = default(XPathNavigator);
            XPathNavigator rowNav = default(XPathNavigator);
            bool found;
            
            XmlQueryOutput _output = runtime.Output;
            // Output goes to a fragment so the catalog text is gathered before the Catalog element
            // is started; the fragment is closed and its text written after the region branches.
            runtime.StartRtfConstruction("file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl", out _output);
            // Exact string match, so "020" must keep its leading zero; "20" selects nothing and
            // leaves Catalog empty.
            if (string.Equals(codRegione.Value, "020")) {
                if (string.Equals(tipo_impegnativa.Value, "A")) {
                    // First pass only checks existence: it looks for "REF_020000" as the text of
                    // any name-116 child under any name-115 child of a matching row, and stops at
                    // the first such value.
                    found = false;
                    rootNav = SyncToNavigator(rootNav, prescription);
                    rootNav.MoveToRoot();
                    _iter0.Create(rootNav, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
                    while (!found && _iter0.MoveNext()) {
                        _iter1.Create(_iter0.Current, runtime.GetAtomizedName(83), runtime.GetAtomizedName(1));
                        while (!found && _iter1.MoveNext()) {
                            _iter2.Create(_iter1.Current, runtime.GetAtomizedName(84), runtime.GetAtomizedName(1));
                            while (!found && _iter2.MoveNext()) {
                                rowNav = SyncToNavigator(rowNav, _iter2.Current);
                                if (rowNav.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) &&
                                    string.Equals(rowNav.Value, io_id_prescrizione.Value)) {
                                    _iter3.Create(_iter2.Current, runtime.GetAtomizedName(115), runtime.GetAtomizedName(1));
                                    while (!found && _iter3.MoveNext()) {
                                        _iter4.Create(_iter3.Current, runtime.GetAtomizedName(116), runtime.GetAtomizedName(1));
                                        while (!found && _iter4.MoveNext()) {
                                            if (string.Equals(_iter4.Current.Value, "REF_020000"))
                                                found = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Second pass, run only when the reference was found: it reads the name-117
                    // child of the first name-115 child of a matching row that has one, and writes
                    // that value into the catalog fragment.
                    if (found) {
                        string catalogValue = "";
                        found = false;
                        rootNav = SyncToNavigator(rootNav, prescription);
                        rootNav.MoveToRoot();
                        _iter0.Create(rootNav, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
                        while (!found && _iter0.MoveNext()) {
                            _iter1.Create(_iter0.Current, runtime.GetAtomizedName(83), runtime.GetAtomizedName(1));
                            while (!found && _iter1.MoveNext()) {
                                _iter2.Create(_iter1.Current, runtime.GetAtomizedName(84), runtime.GetAtomizedName(1));
                                while (!found && _iter2.MoveNext()) {
                                    rowNav = SyncToNavigator(rowNav, _iter2.Current);
                                    if (rowNav.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) &&
                                        string.Equals(rowNav.Value, io_id_prescrizione.Value)) {
                                        _iter3.Create(_iter2.Current, runtime.GetAtomizedName(115), runtime.GetAtomizedName(1));
                                        while (!found && _iter3.MoveNext()) {
                                            _iter4.Create(_iter3.Current, runtime.GetAtomizedName(117), runtime.GetAtomizedName(1));
                                            if (_iter4.MoveNext()) {
                                                catalogValue = _iter4.Current.Value;
                                                found = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Writes into the catalog fragment, not into the main output, since the
                        // fragment is still open.
                        _output.WriteStringUnchecked(catalogValue);
                    }
                }
                else if (string.Equals(tipo_impegnativa.Value, "V")) {
                    // Same two passes as the "A" branch, but rows are reached through names 113
                    // and 114 instead of 83 and 84.
                    found = false;
                    rootNav = SyncToNavigator(rootNav, prescription);
                    rootNav.MoveToRoot();
                    _iter0.Create(rootNav, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
                    while (!found && _iter0.MoveNext()) {
                        _iter1.Create(_iter0.Current, runtime.GetAtomizedName(113), runtime.GetAtomizedName(1));
                        while (!found && _iter1.MoveNext()) {
                            _iter2.Create(_iter1.Current, runtime.GetAtomizedName(114), runtime.GetAtomizedName(1));
                            while (!found && _iter2.MoveNext()) {
                                rowNav = SyncToNavigator(rowNav, _iter2.Current);
                                if (rowNav.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) &&
                                    string.Equals(rowNav.Value, io_id_prescrizione.Value)) {
                                    _iter3.Create(_iter2.Current, runtime.GetAtomizedName(115), runtime.GetAtomizedName(1));
                                    while (!found && _iter3.MoveNext()) {
                                        _iter4.Create(_iter3.Current, runtime.GetAtomizedName(116), runtime.GetAtomizedName(1));
                                        while (!found && _iter4.MoveNext()) {
                                            if (string.Equals(_iter4.Current.Value, "REF_020000"))
                                                found = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (found) {
                        string catalogValue = "";
                        found = false;
                        rootNav = SyncToNavigator(rootNav, prescription);
                        rootNav.MoveToRoot();
                        _iter0.Create(rootNav, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
                        while (!found && _iter0.MoveNext()) {
                            _iter1.Create(_iter0.Current, runtime.GetAtomizedName(113), runtime.GetAtomizedName(1));
                            while (!found && _iter1.MoveNext()) {
                                _iter2.Create(_iter1.Current, runtime.GetAtomizedName(114), runtime.GetAtomizedName(1));
                                while (!found && _iter2.MoveNext()) {
                                    rowNav = SyncToNavigator(rowNav, _iter2.Current);
                                    if (rowNav.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) &&
                                        string.Equals(rowNav.Value, io_id_prescrizione.Value)) {
                                        _iter3.Create(_iter2.Current, runtime.GetAtomizedName(115), runtime.GetAtomizedName(1));
                                        while (!found && _iter3.MoveNext()) {
                                            _iter4.Create(_iter3.Current, runtime.GetAtomizedName(117), runtime.GetAtomizedName(1));
                                            if (_iter4.MoveNext()) {
                                                catalogValue = _iter4.Current.Value;
                                                found = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        _output.WriteStringUnchecked(catalogValue);
                    }
                }
            }
            // Closes the catalog fragment and restores _output. Catalog is always written, empty
            // when no branch above wrote text, and the same fragment is also passed on as catalog.
            XPathNavigator catalog = runtime.EndRtfConstruction(out _output);
            _output.WriteStartElementLocalName("Catalog");
            _output.WriteNamespaceDeclarationUnchecked("tool", "http://www.millewin.it/xslt-tools");
            _output.StartElementContentUnchecked();
            _output.WriteStringUnchecked(catalog.Value);
            _output.WriteEndElement();
            // Second fragment, holding the session-count text that WriteRowNotes places first in
            // DescrTestoLiberoNote.
            runtime.StartRtfConstruction("file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl", out _output);
            // Only these five region codes can produce session text; for any other region the
            // fragment stays empty.
            if (string.Equals(codRegione.Value, "010") || string.Equals(codRegione.Value, "041") || string.Equals(codRegione.Value, "060") || string.Equals(codRegione.Value, "070") || string.Equals(codRegione.Value, "160")) {
                found = false;
                // Unlike the row searches, this one iterates the direct name-127 children of
                // prescription itself, not a path from the document root.
                _iter0.Create(prescription, runtime.GetAtomizedName(127), runtime.GetAtomizedName(1));
                while (!found && _iter0.MoveNext()) {
                    if (XsltConvert.ToDouble(_iter0.Current.Value) > 0d)
                        found = true;
                }
                if (found) {
                    _iter1.Create(prescription, runtime.GetAtomizedName(127), runtime.GetAtomizedName(1));
                    // Example: a single name-127 child "3" gives "N.SEDUTE: 3 ". The trailing
                    // space separates it from the note text appended after it in
                    // DescrTestoLiberoNote.
                    _output.WriteStringUnchecked(string.Concat("N.SEDUTE: ", _iter1.MoveNext() ? _iter1.Current.Value : "", " "));
                }
            }
            // sedute keeps the session fragment; the third fragment begun next holds the row code.
            XPathNavigator sedute = runtime.EndRtfConstruction(out _output);
            runtime.StartRtfConstruction("file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl", out _output);
            // Reads child name 123 of the first matching row for type "A", or, in the next branch,
            // for type "V". Any other type leaves the fragment empty.
            if (string.Equals(tipo_impegnativa.Value, "A")) {
                string codiceRiga = "";
                found = false;
                rootNav = SyncToNavigator(rootNav, prescription);
                rootNav.MoveToRoot();
                _iter0.Create(rootNav, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
                while (!found && _iter0.MoveNext()) {
                    _iter1.Create(_iter0.Current, runtime.GetAtomizedName(83), runtime.GetAtomizedName(1));
                    while (!found && _iter1.MoveNext()) {
                        _iter2.Create(_iter1.Current, runtime.GetAtomizedName(84), runtime.GetAtomizedName(1));
                        while (!found && _iter2.MoveNext()) {
                            rowNav = SyncToNavigator(rowNav, _iter2.Current);
                            if (rowNav.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) &&
                                string.Equals(rowNav.Value, io_id_prescrizione.Value)) {
                                _iter3.Create(_iter2.Current, runtime.GetAtomizedName(123), runtime.GetAtomizedName(1));
                                if (_iter3.MoveNext()) {
                                    codiceRiga = _iter3.Current.Value;
                                    found = true;
                                }
                            }
                        }
                    }
                }
                // Written into the third fragment even when empty, so numero_nota always has a
                // value, possibly an empty string.
                _output.WriteStringUnchecked(codiceRiga);
            }
            else if (string.Equals(tipo_impegnativa.Value, "V")) {
                string codiceRiga = "";
                found = false;
                rootNav = SyncToNavigator(rootNav, prescription);
                rootNav.MoveToRoot();
                _iter0.Create(rootNav, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
                while (!found && _iter0.MoveNext()) {
                    _iter1.Create(_iter0.Current, runtime.GetAtomizedName(113), runtime.GetAtomizedName(1));
                    while (!found && _iter1.MoveNext()) {
                        _iter2.Create(_iter1.Current, runtime.GetAtomizedName(114), runtime.GetAtomizedName(1));
                        while (!found && _iter2.MoveNext()) {
                            rowNav = SyncToNavigator(rowNav, _iter2.Current);
                            if (rowNav.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) &&
                                string.Equals(rowNav.Value, io_id_prescrizione.Value)) {
                                _iter3.Create(_iter2.Current, runtime.GetAtomizedName(123), runtime.GetAtomizedName(1));
                                if (_iter3.MoveNext()) {
                                    codiceRiga = _iter3.Current.Value;
                                    found = true;
                                }
                            }
                        }
                    }
                }
                _output.WriteStringUnchecked(codiceRiga);
            }
            // The EndRtfConstruction call inside the argument list closes the row-code fragment
            // before WriteRowNotes runs. Its result is the fourth argument, numero_nota, and
            // sedute is the third, numero_sedute.
            WriteRowNotes(runtime, prescription, sedute, runtime.EndRtfConstruction(out _output), catalog, marca_urg_u, marca_urg_p, marca_urg_d, marca_urg_b, marca_sra, marca_sra_r, marca_sra_s, urgenza, farmaci_stampa_icd9, farmaci_lista_antibiotici, farmaci_lista_56, opzione_icd9, codEsenzione, referring_doctor_contratto, io_id_paziente, codRegione, motivo, codice_pacc, testata_2, piano_AIFA, tipo_indirizzo, tipo_impegnativa, marca_non_esente, marca_r, diagnosi, marca_urg, nota_cuf_1, nota_cuf_2, num_riga, nota_cuf, io_id_prescrizione, codice_nomenclatore_tariffario, nome_prescrizione, non_sostituibile, motivo_per_non_sostituibile, solo_principio_attivo);
        }

        /// <summary>
        /// Reads fourteen values from prescription through ChildText, each keyed by a name index.
        /// It then writes seven elements in a fixed order; unlike the earlier elements these
        /// declare no namespace. Finally it passes the values read, the incoming parameters and the
        /// fragments built in WriteCatalog to WritePrescrizione1And2, whose output follows
        /// NotaProd.
        /// </summary>
        private static void WriteRowNotes(XmlQueryRuntime runtime, XPathNavigator prescription, XPathNavigator numero_sedute, XPathNavigator numero_nota, XPathNavigator catalog, XPathNavigator marca_urg_u, XPathNavigator marca_urg_p, XPathNavigator marca_urg_d, XPathNavigator marca_urg_b, XPathNavigator marca_sra, XPathNavigator marca_sra_r, XPathNavigator marca_sra_s, XPathNavigator urgenza, XPathNavigator farmaci_stampa_icd9, XPathNavigator farmaci_lista_antibiotici, XPathNavigator farmaci_lista_56, XPathNavigator opzione_icd9, XPathNavigator codEsenzione, XPathNavigator referring_doctor_contratto, XPathNavigator io_id_paziente, XPathNavigator codRegione, XPathNavigator motivo, XPathNavigator codice_pacc, XPathNavigator testata_2, XPathNavigator piano_AIFA, XPathNavigator tipo_indirizzo, XPathNavigator tipo_impegnativa, XPathNavigator marca_non_esente, XPathNavigator marca_r, XPathNavigator diagnosi, XPathNavigator marca_urg, XPathNavigator nota_cuf_1, XPathNavigator nota_cuf_2, double num_riga, XPathNavigator nota_cuf, XPathNavigator io_id_prescrizione, XPathNavigator codice_nomenclatore_tariffario, IList<XPathNavigator> nome_prescrizione, XPathNavigator non_sostituibile, XPathNavigator motivo_per_non_sostituibile, XPathNavigator solo_principio_attivo) {
            // All values are read before any element is written, so the elements below and the
            // call at the end use the same navigators.
            XPathNavigator informazioni_aggiuntive = ChildText(runtime, prescription, 74);
            XPathNavigator nota_insulina = ChildText(runtime, prescription, 73);
            XPathNavigator codice_atc = ChildText(runtime, prescription, 51);
            XPathNavigator farmaco_continuazione = ChildText(runtime, prescription, 72);
            XPathNavigator informazioni_aggiuntive_1 = ChildText(runtime, prescription, 71);
            XPathNavigator codice_ter = ChildText(runtime, prescription, 70);
            XPathNavigator motivazione = ChildText(runtime, prescription, 68);
            XPathNavigator descrizione = ChildText(runtime, prescription, 63);
            XPathNavigator nota_accertamento = ChildText(runtime, prescription, 67);
            XPathNavigator nota_accertamento_qta = ChildText(runtime, prescription, 45);
            XPathNavigator motivazioneSostituibile = ChildText(runtime, prescription, 38);
            XPathNavigator posologia = ChildText(runtime, prescription, 39);
            XPathNavigator dpp_dopo2 = ChildText(runtime, prescription, 40);
            XPathNavigator dpp_dopo3 = ChildText(runtime, prescription, 44);
            XmlQueryOutput _output = runtime.Output;
            _output.WriteStartElementLocalName("DescrizioneSpecialistica");
            _output.StartElementContentUnchecked();
            _output.WriteStringUnchecked(descrizione.Value);
            _output.WriteEndElement();
            _output.WriteStartElementLocalName("TestoLibero");
            _output.StartElementContentUnchecked();
            _output.WriteStringUnchecked(informazioni_aggiuntive.Value);
            _output.WriteEndElement();
            _output.WriteStartElementLocalName("DescrTestoLiberoNote");
            _output.StartElementContentUnchecked();
            // Joins the session fragment and the note with no separator of its own. For example,
            // "N.SEDUTE: 3 " and "controllo" give "N.SEDUTE: 3 controllo"; with no session text
            // only the note remains.
            _output.WriteStringUnchecked(string.Concat(numero_sedute.Value, nota_accertamento.Value));
            _output.WriteEndElement();
            // NonSost, CodMotivazione and NotaProd come from parameters, while the other four
            // elements use values read from prescription above.
            _output.WriteStartElementLocalName("NonSost");
            _output.StartElementContentUnchecked();
            _output.WriteStringUnchecked(non_sostituibile.Value);
            _output.WriteEndElement();
            _output.WriteStartElementLocalName("MotivazNote");
            _output.StartElementContentUnchecked();
            _output.WriteStringUnchecked(motivazione.Value);
            _output.WriteEndElement();
            _output.WriteStartElementLocalName("CodMotivazione");
            _output.StartElementContentUnchecked();
            _output.WriteStringUnchecked(motivo_per_non_sostituibile.Value);
            _output.WriteEndElement();
            _output.WriteStartElementLocalName("NotaProd");
            _output.StartElementContentUnchecked();
            _output.WriteStringUnchecked(nota_cuf.Value);
            _output.WriteEndElement();
            // Receives the values read here, every incoming parameter, and catalog, numero_nota
            // and numero_sedute from WriteCatalog, so all values collected so far reach the next
            // writer.
            WritePrescrizione1And2(runtime, prescription, informazioni_aggiuntive, nota_insulina, codice_atc, farmaco_continuazione, informazioni_aggiuntive_1, codice_ter, motivazione, descrizione, nota_accertamento, nota_accertamento_qta, solo_principio_attivo, motivo_per_non_sostituibile, non_sostituibile, nome_prescrizione, codice_nomenclatore_tariffario, io_id_prescrizione, nota_cuf, num_riga, nota_cuf_2, nota_cuf_1, marca_urg, diagnosi, marca_r, marca_non_esente, tipo_impegnativa, tipo_indirizzo, piano_AIFA, testata_2, codice_pacc, motivo, codRegione, io_id_paziente, referring_doctor_contratto, codEsenzione, opzione_icd9, farmaci_lista_56, farmaci_lista_antibiotici, farmaci_stampa_icd9, urgenza, marca_sra_s, marca_sra_r, marca_sra, marca_urg_b, marca_urg_d, marca_urg_p, marca_urg_u, catalog, numero_nota, numero_sedute, motivazioneSostituibile, posologia, dpp_dopo2, dpp_dopo3);
        }
    }
