/*
 * Emits the header part of a prescription document as a chain of private steps. WriteHeader writes
 * DescrizioneDiagnosi, DataCompilazione, TipoVisita and DispReg, then calls WriteAssistito, which
 * writes ProvAssistito and AslAssistito, and that calls ReadNoteAndMarks, which reads eleven more
 * values from the current node and passes everything to WriteElencoPrescrizioni. The same set of
 * parameter navigators is handed down at each step, reordered, so this order fixes the order of
 * the output elements. Every element gets the tool namespace declaration, and warning 1591
 * (missing XML doc comments) is switched off for the generated members.
 */
#pragma warning disable 1591

    using System;
    using System.Xml.XPath;
    using System.Xml.Xsl;
    using System.Xml.Xsl.Runtime;
    
    
    public static partial class MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF
    {
        /// <summary>
        /// Writes four header elements to runtime.Output from children of current and from the
        /// parameter values, then passes control to WriteAssistito, so the caller must have an open
        /// parent element on the output. The iterators declared below are structs that each Create
        /// call resets, so one local can be reused across loops.
        /// </summary>
        private static void WriteHeader(XmlQueryRuntime runtime, XPathNavigator current, XPathNavigator diagnosi, XPathNavigator marca_r, XPathNavigator marca_non_esente, XPathNavigator tipo_impegnativa, XPathNavigator tipo_indirizzo, XPathNavigator piano_AIFA, XPathNavigator testata_2, XPathNavigator codice_pacc, XPathNavigator motivo, XPathNavigator codRegione, XPathNavigator io_id_paziente, XPathNavigator referring_doctor_contratto, XPathNavigator codEsenzione, XPathNavigator opzione_icd9, XPathNavigator farmaci_lista_56, XPathNavigator farmaci_lista_antibiotici, XPathNavigator farmaci_stampa_icd9) {
            XPathNavigator countParent = null;
            XPathNavigator countGrandParent = null;
            ElementContentIterator options = default(ElementContentIterator);
            ElementContentIterator countProblemi = default(ElementContentIterator);
            XmlQueryNodeSequence diagnosiSequence = null;
            XPathNavigator listParent = null;
            XPathNavigator listGrandParent = null;
            ElementContentIterator countProblema = default(ElementContentIterator);
            ElementContentIterator listProblemi = default(ElementContentIterator);
            ElementContentIterator listProblema = default(ElementContentIterator);
            ElementContentIterator icd9Codes = default(ElementContentIterator);
            ElementContentIterator dates = default(ElementContentIterator);
            ElementContentIterator dispRegs = default(ElementContentIterator);
            ElementContentIterator dispRegCode = default(ElementContentIterator);
            ElementContentIterator dispRegDot = default(ElementContentIterator);
            ElementContentIterator dispReg150 = default(ElementContentIterator);
            ElementContentIterator dispReg = default(ElementContentIterator);
            // Later code overwrites this local with the temporary writer that StartRtfConstruction
            // returns.
            XmlQueryOutput output = runtime.Output;
            output.WriteStartElementLocalName("DescrizioneDiagnosi");
            output.WriteNamespaceDeclarationUnchecked("tool", "http://www.sylenor.it/xslt-tools");
            output.StartElementContentUnchecked();
            // Keeps the writer of the open DescrizioneDiagnosi element, because the next
            // StartRtfConstruction call replaces output with a temporary tree writer.
            XmlQueryOutput outputDescrizione = output;
            string diagnosiText = diagnosi.Value;
            string separator = " ";
            // Everything written to output from here until EndRtfConstruction goes into a
            // temporary text tree, which is appended after the diagnosis text.
            runtime.StartRtfConstruction("file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl", out output);
            // Looks at the children of current under name 56 and acts only on the first one whose
            // value is exactly "1".
            options.Create(current, runtime.GetAtomizedName(56), runtime.GetAtomizedName(1));
            while (options.MoveNext()) {
                if (string.Equals(options.Current.Value, "1")) {
                    int count = 0;
                    // Counts the name-53 children of every name-52 child of current's grandparent.
                    // Both the parent and grandparent steps must succeed, otherwise count stays 0.
                    countParent = SyncToNavigator(countParent, current);
                    if (countParent.MoveToParent()) {
                        countGrandParent = SyncToNavigator(countGrandParent, countParent);
                        if (countGrandParent.MoveToParent()) {
                            countProblemi.Create(countGrandParent, runtime.GetAtomizedName(52), runtime.GetAtomizedName(1));
                            // The count stops at 2 because the code only needs to know whether
                            // there is more than one entry.
                            while (count <= 1 && countProblemi.MoveNext()) {
                                countProblema.Create(countProblemi.Current, runtime.GetAtomizedName(53), runtime.GetAtomizedName(1));
                                while (count <= 1 && countProblema.MoveNext()) {
                                    count++;
                                }
                            }
                        }
                    }
                    // With zero or one entry nothing is written, so the temporary tree stays
                    // empty.
                    if (count > 1) {
                        // Reuses the sequence object across calls instead of allocating a new one.
                        diagnosiSequence = XmlQueryNodeSequence.CreateOrReuse(diagnosiSequence);
                        listParent = SyncToNavigator(listParent, current);
                        if (listParent.MoveToParent()) {
                            listGrandParent = SyncToNavigator(listGrandParent, listParent);
                            if (listGrandParent.MoveToParent()) {
                                listProblemi.Create(listGrandParent, runtime.GetAtomizedName(52), runtime.GetAtomizedName(1));
                                while (listProblemi.MoveNext()) {
                                    listProblema.Create(listProblemi.Current, runtime.GetAtomizedName(53), runtime.GetAtomizedName(1));
                                    while (listProblema.MoveNext()) {
                                        // Clones each node because the iterator's Current moves on
                                        // at the next MoveNext.
                                        diagnosiSequence.AddClone(listProblema.Current);
                                    }
                                }
                            }
                        }
                        // Writes the prefix once, then the first name-54 child value of each
                        // entry, joined by "-". For example, entries with codes a, b and c give
                        // "COD.DIAGNOSI:a-b-c". An entry without that child adds an empty string,
                        // so it shows up as two dashes in a row.
                        int position = 0;
                        for (int index = 0; index < diagnosiSequence.Count; index++) {
                            XPathNavigator navigator = diagnosiSequence[index];
                            position = position + 1;
                            if (position == 1) {
                                output.WriteStringUnchecked("COD.DIAGNOSI:");
                            }
                            icd9Codes.Create(navigator, runtime.GetAtomizedName(54), runtime.GetAtomizedName(1));
                            output.WriteStringUnchecked(icd9Codes.MoveNext() ? icd9Codes.Current.Value : "");
                            if (position != diagnosiSequence.Count) {
                                output.WriteStringUnchecked("-");
                            }
                        }
                    }
                    // Only the first child with value "1" is processed. Further matching children
                    // are ignored.
                    break;
                }
            }
            // Writes diagnosi, a space, then the built text. When no codes were built the result
            // is the diagnosis followed by a single trailing space. EndRtfConstruction gives
            // output back its previous writer.
            outputDescrizione.WriteStringUnchecked(diagnosiText + separator + runtime.EndRtfConstruction(out output).Value);
            output.WriteEndElement();
            output.WriteStartElementLocalName("DataCompilazione");
            output.WriteNamespaceDeclarationUnchecked("tool", "http://www.sylenor.it/xslt-tools");
            output.StartElementContentUnchecked();
            dates.Create(current, runtime.GetAtomizedName(93), runtime.GetAtomizedName(1));
            // Takes the first name-93 child value and appends a fixed midnight time. If the child
            // is missing the text is just " 00:00:00".
            output.WriteStringUnchecked((dates.MoveNext() ? dates.Current.Value : "") + " 00:00:00");
            output.WriteEndElement();
            output.WriteStartElementLocalName("TipoVisita");
            output.WriteNamespaceDeclarationUnchecked("tool", "http://www.sylenor.it/xslt-tools");
            output.StartElementContentUnchecked();
            // The visit type is always the constant "A".
            output.WriteStringUnchecked("A");
            output.WriteEndElement();
            output.WriteStartElementLocalName("DispReg");
            output.WriteNamespaceDeclarationUnchecked("tool", "http://www.sylenor.it/xslt-tools");
            // For region "150" the content depends on the name-94 children. For any other region,
            // the first such child's value is written as it is.
            if (string.Equals(codRegione.Value, "150")) {
                dispRegs.Create(current, runtime.GetAtomizedName(94), runtime.GetAtomizedName(1));
                while (dispRegs.MoveNext()) {
                    // Skips a child whose value equals the exemption code and moves on to the next
                    // one.
                    if (string.Equals(dispRegs.Current.Value, codEsenzione.Value)) {
                        continue;
                    }
                    // The tests below re-read the first name-94 child of current, not the loop's
                    // current child. XPath substring is 1-based, so characters 2 and 3 are
                    // converted to a number, and a non-numeric or empty result gives NaN.
                    dispRegCode.Create(current, runtime.GetAtomizedName(94), runtime.GetAtomizedName(1));
                    if (!string.Equals(XsltConvert.ToString(XsltConvert.ToDouble(XsltFunctions.Substring(dispRegCode.MoveNext() ? dispRegCode.Current.Value : "", 2d, 2d))), "NaN")) {
                        dispRegDot.Create(current, runtime.GetAtomizedName(94), runtime.GetAtomizedName(1));
                        // If characters 2 and 3 are numeric and character 4 is a dot, the loop
                        // ends without writing content. For example "X12.5" leaves DispReg empty,
                        // while "X1234" or "XAB.5" reach the write below.
                        if (string.Equals(XsltFunctions.Substring(dispRegDot.MoveNext() ? dispRegDot.Current.Value : "", 4d, 1d), ".")) {
                            break;
                        }
                    }
                    // Writes the first name-94 child value and stops after one pass, so at most
                    // one value is written. If every child matched the exemption code, DispReg
                    // stays empty.
                    output.StartElementContentUnchecked();
                    dispReg150.Create(current, runtime.GetAtomizedName(94), runtime.GetAtomizedName(1));
                    output.WriteStringUnchecked(dispReg150.MoveNext() ? dispReg150.Current.Value : "");
                    break;
                }
            } else {
                output.StartElementContentUnchecked();
                dispReg.Create(current, runtime.GetAtomizedName(94), runtime.GetAtomizedName(1));
                output.WriteStringUnchecked(dispReg.MoveNext() ? dispReg.Current.Value : "");
            }
            // Closes DispReg, which may have no content in the region-150 cases above.
            output.WriteEndElement();
            // Continues with the patient elements, passing the same navigators in WriteAssistito's
            // parameter order.
            WriteAssistito(runtime, current, farmaci_stampa_icd9, farmaci_lista_antibiotici, farmaci_lista_56, opzione_icd9, codEsenzione, referring_doctor_contratto, io_id_paziente, codRegione, motivo, codice_pacc, testata_2, piano_AIFA, tipo_indirizzo, tipo_impegnativa, marca_non_esente, marca_r, diagnosi);
        }
        
        /// <summary>
        /// Writes ProvAssistito and AslAssistito for the patient whose id matches io_id_paziente,
        /// then hands off to ReadNoteAndMarks.
        /// </summary>
        private static void WriteAssistito(XmlQueryRuntime runtime, XPathNavigator current, XPathNavigator farmaci_stampa_icd9, XPathNavigator farmaci_lista_antibiotici, XPathNavigator farmaci_lista_56, XPathNavigator opzione_icd9, XPathNavigator codEsenzione, XPathNavigator referring_doctor_contratto, XPathNavigator io_id_paziente, XPathNavigator codRegione, XPathNavigator motivo, XPathNavigator codice_pacc, XPathNavigator testata_2, XPathNavigator piano_AIFA, XPathNavigator tipo_indirizzo, XPathNavigator tipo_impegnativa, XPathNavigator marca_non_esente, XPathNavigator marca_r, XPathNavigator diagnosi) {
            ElementContentIterator tipoAssistitoEE = default(ElementContentIterator);
            ElementContentIterator tipoAssistitoUE = default(ElementContentIterator);
            ElementContentIterator tipoAssistitoNE = default(ElementContentIterator);
            ElementContentIterator tipoAssistitoNX = default(ElementContentIterator);
            ElementContentIterator docIter = default(ElementContentIterator);
            ElementContentIterator pazientiIter = default(ElementContentIterator);
            ElementContentIterator pazienteIter = default(ElementContentIterator);
            ElementContentIterator indirizzoIter = default(ElementContentIterator);
            ElementContentIterator comuneIter = default(ElementContentIterator);
            ElementContentIterator valueIter = default(ElementContentIterator);
            XPathNavigator rootNav = null;
            XPathNavigator pazienteNav = null;
            XmlQueryOutput output = runtime.Output;
            // Set when any name-19 child of current equals EE, UE, NE or NX. The four scans run in
            // turn and each one is skipped once a match is found.
            bool noAslData = false;
            tipoAssistitoEE.Create(current, runtime.GetAtomizedName(19), runtime.GetAtomizedName(1));
            while (tipoAssistitoEE.MoveNext()) {
                if (string.Equals(tipoAssistitoEE.Current.Value, "EE")) {
                    noAslData = true;
                    break;
                }
            }
            if (!noAslData) {
                tipoAssistitoUE.Create(current, runtime.GetAtomizedName(19), runtime.GetAtomizedName(1));
                while (tipoAssistitoUE.MoveNext()) {
                    if (string.Equals(tipoAssistitoUE.Current.Value, "UE")) {
                        noAslData = true;
                        break;
                    }
                }
            }
            if (!noAslData) {
                tipoAssistitoNE.Create(current, runtime.GetAtomizedName(19), runtime.GetAtomizedName(1));
                while (tipoAssistitoNE.MoveNext()) {
                    if (string.Equals(tipoAssistitoNE.Current.Value, "NE")) {
                        noAslData = true;
                        break;
                    }
                }
            }
            if (!noAslData) {
                tipoAssistitoNX.Create(current, runtime.GetAtomizedName(19), runtime.GetAtomizedName(1));
                while (tipoAssistitoNX.MoveNext()) {
                    if (string.Equals(tipoAssistitoNX.Current.Value, "NX")) {
                        noAslData = true;
                        break;
                    }
                }
            }
            // For these patient types both elements are written empty and no patient lookup is
            // done.
            if (noAslData) {
                output.WriteStartElementLocalName("ProvAssistito");
                output.WriteNamespaceDeclarationUnchecked("tool", "http://www.sylenor.it/xslt-tools");
                output.WriteEndElement();
                output.WriteStartElementLocalName("AslAssistito");
                output.WriteNamespaceDeclarationUnchecked("tool", "http://www.sylenor.it/xslt-tools");
                output.WriteEndElement();
            } else {
                bool hasResidenzaProvincia = false;
                // Each search starts again from the document root, so it does not depend on where
                // current sits in the tree.
                rootNav = SyncToNavigator(rootNav, current);
                rootNav.MoveToRoot();
                docIter.Create(rootNav, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
                while (!hasResidenzaProvincia && docIter.MoveNext()) {
                    pazientiIter.Create(docIter.Current, runtime.GetAtomizedName(6), runtime.GetAtomizedName(1));
                    while (!hasResidenzaProvincia && pazientiIter.MoveNext()) {
                        pazienteIter.Create(pazientiIter.Current, runtime.GetAtomizedName(7), runtime.GetAtomizedName(1));
                        while (!hasResidenzaProvincia && pazienteIter.MoveNext()) {
                            pazienteNav = SyncToNavigator(pazienteNav, pazienteIter.Current);
                            // Skips patient nodes that lack the name-4 attribute or whose
                            // attribute value differs from io_id_paziente.
                            if (!pazienteNav.MoveToAttribute(runtime.GetAtomizedName(4), runtime.GetAtomizedName(1)) || !string.Equals(pazienteNav.Value, io_id_paziente.Value)) {
                                continue;
                            }
                            indirizzoIter.Create(pazienteIter.Current, runtime.GetAtomizedName(41), runtime.GetAtomizedName(1));
                            while (!hasResidenzaProvincia && indirizzoIter.MoveNext()) {
                                comuneIter.Create(indirizzoIter.Current, runtime.GetAtomizedName(17), runtime.GetAtomizedName(1));
                                while (!hasResidenzaProvincia && comuneIter.MoveNext()) {
                                    valueIter.Create(comuneIter.Current, runtime.GetAtomizedName(42), runtime.GetAtomizedName(1));
                                    while (valueIter.MoveNext()) {
                                        // The first pass only checks whether the matching patient
                                        // has a non-empty name-42 value under name 41 then name
                                        // 17. It stops all loops at the first non-empty one.
                                        if (!string.Equals(valueIter.Current.Value, "")) {
                                            hasResidenzaProvincia = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Picks the address branch for the next two lookups. Name 41 is used when it holds
                // a non-empty name-42 value, otherwise the code falls back to name 43.
                int indirizzoName = hasResidenzaProvincia ? 41 : 43;
                string provValue = null;
                rootNav = SyncToNavigator(rootNav, current);
                rootNav.MoveToRoot();
                docIter.Create(rootNav, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
                while (provValue == null && docIter.MoveNext()) {
                    pazientiIter.Create(docIter.Current, runtime.GetAtomizedName(6), runtime.GetAtomizedName(1));
                    while (provValue == null && pazientiIter.MoveNext()) {
                        pazienteIter.Create(pazientiIter.Current, runtime.GetAtomizedName(7), runtime.GetAtomizedName(1));
                        while (provValue == null && pazienteIter.MoveNext()) {
                            pazienteNav = SyncToNavigator(pazienteNav, pazienteIter.Current);
                            if (!pazienteNav.MoveToAttribute(runtime.GetAtomizedName(4), runtime.GetAtomizedName(1)) || !string.Equals(pazienteNav.Value, io_id_paziente.Value)) {
                                continue;
                            }
                            indirizzoIter.Create(pazienteIter.Current, runtime.GetAtomizedName(indirizzoName), runtime.GetAtomizedName(1));
                            while (provValue == null && indirizzoIter.MoveNext()) {
                                comuneIter.Create(indirizzoIter.Current, runtime.GetAtomizedName(17), runtime.GetAtomizedName(1));
                                while (provValue == null && comuneIter.MoveNext()) {
                                    valueIter.Create(comuneIter.Current, runtime.GetAtomizedName(42), runtime.GetAtomizedName(1));
                                    // Takes the first name-17 node that has a name-42 child, even
                                    // if that child is empty. An empty string is not null, so it
                                    // still ends the search.
                                    if (valueIter.MoveNext()) {
                                        provValue = valueIter.Current.Value;
                                    }
                                }
                            }
                        }
                    }
                }
                // Wraps the found value, or "" when nothing was found, as a text tree whose Value
                // is read back when writing.
                XPathNavigator provRtf = runtime.TextRtfConstruction(provValue ?? "", "file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl");
                string aslValue = null;
                rootNav = SyncToNavigator(rootNav, current);
                rootNav.MoveToRoot();
                docIter.Create(rootNav, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
                while (aslValue == null && docIter.MoveNext()) {
                    pazientiIter.Create(docIter.Current, runtime.GetAtomizedName(6), runtime.GetAtomizedName(1));
                    while (aslValue == null && pazientiIter.MoveNext()) {
                        pazienteIter.Create(pazientiIter.Current, runtime.GetAtomizedName(7), runtime.GetAtomizedName(1));
                        while (aslValue == null && pazienteIter.MoveNext()) {
                            pazienteNav = SyncToNavigator(pazienteNav, pazienteIter.Current);
                            if (!pazienteNav.MoveToAttribute(runtime.GetAtomizedName(4), runtime.GetAtomizedName(1)) || !string.Equals(pazienteNav.Value, io_id_paziente.Value)) {
                                continue;
                            }
                            indirizzoIter.Create(pazienteIter.Current, runtime.GetAtomizedName(indirizzoName), runtime.GetAtomizedName(1));
                            while (aslValue == null && indirizzoIter.MoveNext()) {
                                comuneIter.Create(indirizzoIter.Current, runtime.GetAtomizedName(17), runtime.GetAtomizedName(1));
                                while (aslValue == null && comuneIter.MoveNext()) {
                                    // Same walk as for the province, on the same branch, but reads
                                    // the name-24 child instead.
                                    valueIter.Create(comuneIter.Current, runtime.GetAtomizedName(24), runtime.GetAtomizedName(1));
                                    if (valueIter.MoveNext()) {
                                        aslValue = valueIter.Current.Value;
                                    }
                                }
                            }
                        }
                    }
                }
                XPathNavigator aslRtf = runtime.TextRtfConstruction(aslValue ?? "", "file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl");
                output.WriteStartElementLocalName("ProvAssistito");
                output.WriteNamespaceDeclarationUnchecked("tool", "http://www.sylenor.it/xslt-tools");
                // Element content is started only for a non-empty value, so an empty result gives
                // an element with no content.
                if (!string.Equals(provRtf.Value, "")) {
                    output.StartElementContentUnchecked();
                    output.WriteStringUnchecked(provRtf.Value);
                }
                output.WriteEndElement();
                output.WriteStartElementLocalName("AslAssistito");
                output.WriteNamespaceDeclarationUnchecked("tool", "http://www.sylenor.it/xslt-tools");
                if (!string.Equals(aslRtf.Value, "")) {
                    output.StartElementContentUnchecked();
                    output.WriteStringUnchecked(aslRtf.Value);
                }
                output.WriteEndElement();
            }
            // Passes the same navigators on, this time in ReadNoteAndMarks's parameter order.
            ReadNoteAndMarks(runtime, current, diagnosi, marca_r, marca_non_esente, tipo_impegnativa, tipo_indirizzo, piano_AIFA, testata_2, codice_pacc, motivo, codRegione, io_id_paziente, referring_doctor_contratto, codEsenzione, opzione_icd9, farmaci_lista_56, farmaci_lista_antibiotici, farmaci_stampa_icd9);
        }
        
        /// <summary>
        /// Looks up eleven values for names 27 to 37 under current through ChildText and forwards
        /// them, together with all received parameters, to WriteElencoPrescrizioni.
        /// </summary>
        private static void ReadNoteAndMarks(XmlQueryRuntime runtime, XPathNavigator current, XPathNavigator diagnosi, XPathNavigator marca_r, XPathNavigator marca_non_esente, XPathNavigator tipo_impegnativa, XPathNavigator tipo_indirizzo, XPathNavigator piano_AIFA, XPathNavigator testata_2, XPathNavigator codice_pacc, XPathNavigator motivo, XPathNavigator codRegione, XPathNavigator io_id_paziente, XPathNavigator referring_doctor_contratto, XPathNavigator codEsenzione, XPathNavigator opzione_icd9, XPathNavigator farmaci_lista_56, XPathNavigator farmaci_lista_antibiotici, XPathNavigator farmaci_stampa_icd9) {
            XPathNavigator nota_cuf_1 = ChildText(runtime, current, 27);
            XPathNavigator nota_cuf_2 = ChildText(runtime, current, 28);
            XPathNavigator marca_urg = ChildText(runtime, current, 29);
            XPathNavigator urgenza = ChildText(runtime, current, 30);
            XPathNavigator marca_sra = ChildText(runtime, current, 31);
            XPathNavigator marca_sra_r = ChildText(runtime, current, 32);
            XPathNavigator marca_sra_s = ChildText(runtime, current, 33);
            XPathNavigator marca_urg_b = ChildText(runtime, current, 34);
            XPathNavigator marca_urg_d = ChildText(runtime, current, 35);
            XPathNavigator marca_urg_p = ChildText(runtime, current, 36);
            XPathNavigator marca_urg_u = ChildText(runtime, current, 37);
            // Arguments match by position and follow WriteElencoPrescrizioni's own order, for
            // example nota_cuf_2 before nota_cuf_1, so any edit must follow that signature rather
            // than this method's parameter list.
            WriteElencoPrescrizioni(runtime, current, nota_cuf_2, nota_cuf_1, marca_urg, diagnosi, marca_r, marca_non_esente, tipo_impegnativa, tipo_indirizzo, piano_AIFA, testata_2, codice_pacc, motivo, codRegione, io_id_paziente, referring_doctor_contratto, codEsenzione, opzione_icd9, farmaci_lista_56, farmaci_lista_antibiotici, farmaci_stampa_icd9, urgenza, marca_sra_s, marca_sra_r, marca_sra, marca_urg_b, marca_urg_d, marca_urg_p, marca_urg_u);
        }
    }
