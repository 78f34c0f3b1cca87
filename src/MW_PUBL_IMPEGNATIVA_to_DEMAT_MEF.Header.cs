#pragma warning disable 1591

    using System;
    using System.Xml.XPath;
    using System.Xml.Xsl;
    using System.Xml.Xsl.Runtime;
    
    
    public static partial class MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF
    {
        private static void WriteHeader(XmlQueryRuntime runtime, XPathNavigator current, XPathNavigator diagnosi, XPathNavigator marca_r, XPathNavigator marca_non_esente, XPathNavigator tipo_impegnativa, XPathNavigator tipo_indirizzo, XPathNavigator piano_AIFA, XPathNavigator testata_2, XPathNavigator codice_pacc, XPathNavigator motivo, XPathNavigator codRegione, XPathNavigator io_id_paziente, XPathNavigator referring_doctor_contratto, XPathNavigator codEsenzione, XPathNavigator opzione_icd9, XPathNavigator farmaci_lista_56, XPathNavigator farmaci_lista_antibiotici, XPathNavigator farmaci_stampa_icd9) {
            XPathNavigator _iter4 = null;
            XPathNavigator _iter5 = null;
            ElementContentIterator _cur_2 = default(ElementContentIterator);
            ElementContentIterator _cur_3 = default(ElementContentIterator);
            XmlQueryNodeSequence diagnosiSequence = null;
            XPathNavigator _iter3 = null;
            XPathNavigator _iter6 = null;
            ElementContentIterator _cur_4 = default(ElementContentIterator);
            ElementContentIterator _cur_5 = default(ElementContentIterator);
            ElementContentIterator _cur_10 = default(ElementContentIterator);
            ElementContentIterator _cur_11 = default(ElementContentIterator);
            ElementContentIterator _cur_12 = default(ElementContentIterator);
            ElementContentIterator _cur_13 = default(ElementContentIterator);
            ElementContentIterator _cur_14 = default(ElementContentIterator);
            ElementContentIterator _cur_15 = default(ElementContentIterator);
            ElementContentIterator _cur_16 = default(ElementContentIterator);
            ElementContentIterator _cur_17 = default(ElementContentIterator);
            XmlQueryOutput output = runtime.Output;
            output.WriteStartElementLocalName("DescrizioneDiagnosi");
            output.WriteNamespaceDeclarationUnchecked("tool", "http://www.sylenor.it/xslt-tools");
            output.StartElementContentUnchecked();
            XmlQueryOutput outputDescrizione = output;
            string diagnosiText = diagnosi.Value;
            string separator = " ";
            runtime.StartRtfConstruction("file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl", out output);
            _cur_2.Create(current, runtime.GetAtomizedName(56), runtime.GetAtomizedName(1));
            while (_cur_2.MoveNext()) {
                if (string.Equals(_cur_2.Current.Value, "1")) {
                    int count = 0;
                    _iter4 = SyncToNavigator(_iter4, current);
                    if (_iter4.MoveToParent()) {
                        _iter5 = SyncToNavigator(_iter5, _iter4);
                        if (_iter5.MoveToParent()) {
                            _cur_3.Create(_iter5, runtime.GetAtomizedName(52), runtime.GetAtomizedName(1));
                            while (count <= 1 && _cur_3.MoveNext()) {
                                _cur_4.Create(_cur_3.Current, runtime.GetAtomizedName(53), runtime.GetAtomizedName(1));
                                while (count <= 1 && _cur_4.MoveNext()) {
                                    count++;
                                }
                            }
                        }
                    }
                    if (count > 1) {
                        diagnosiSequence = XmlQueryNodeSequence.CreateOrReuse(diagnosiSequence);
                        _iter3 = SyncToNavigator(_iter3, current);
                        if (_iter3.MoveToParent()) {
                            _iter6 = SyncToNavigator(_iter6, _iter3);
                            if (_iter6.MoveToParent()) {
                                _cur_5.Create(_iter6, runtime.GetAtomizedName(52), runtime.GetAtomizedName(1));
                                while (_cur_5.MoveNext()) {
                                    _cur_10.Create(_cur_5.Current, runtime.GetAtomizedName(53), runtime.GetAtomizedName(1));
                                    while (_cur_10.MoveNext()) {
                                        diagnosiSequence.AddClone(_cur_10.Current);
                                    }
                                }
                            }
                        }
                        int position = 0;
                        for (int index = 0; index < diagnosiSequence.Count; index++) {
                            XPathNavigator navigator = diagnosiSequence[index];
                            position = position + 1;
                            if (position == 1) {
                                output.WriteStringUnchecked("COD.DIAGNOSI:");
                            }
                            _cur_11.Create(navigator, runtime.GetAtomizedName(54), runtime.GetAtomizedName(1));
                            output.WriteStringUnchecked(_cur_11.MoveNext() ? _cur_11.Current.Value : "");
                            if (position != diagnosiSequence.Count) {
                                output.WriteStringUnchecked("-");
                            }
                        }
                    }
                    break;
                }
            }
            outputDescrizione.WriteStringUnchecked(diagnosiText + separator + runtime.EndRtfConstruction(out output).Value);
            output.WriteEndElement();
            output.WriteStartElementLocalName("DataCompilazione");
            output.WriteNamespaceDeclarationUnchecked("tool", "http://www.sylenor.it/xslt-tools");
            output.StartElementContentUnchecked();
            _cur_12.Create(current, runtime.GetAtomizedName(93), runtime.GetAtomizedName(1));
            output.WriteStringUnchecked((_cur_12.MoveNext() ? _cur_12.Current.Value : "") + " 00:00:00");
            output.WriteEndElement();
            output.WriteStartElementLocalName("TipoVisita");
            output.WriteNamespaceDeclarationUnchecked("tool", "http://www.sylenor.it/xslt-tools");
            output.StartElementContentUnchecked();
            output.WriteStringUnchecked("A");
            output.WriteEndElement();
            output.WriteStartElementLocalName("DispReg");
            output.WriteNamespaceDeclarationUnchecked("tool", "http://www.sylenor.it/xslt-tools");
            if (string.Equals(codRegione.Value, "150")) {
                _cur_13.Create(current, runtime.GetAtomizedName(94), runtime.GetAtomizedName(1));
                while (_cur_13.MoveNext()) {
                    if (string.Equals(_cur_13.Current.Value, codEsenzione.Value)) {
                        continue;
                    }
                    _cur_14.Create(current, runtime.GetAtomizedName(94), runtime.GetAtomizedName(1));
                    if (!string.Equals(XsltConvert.ToString(XsltConvert.ToDouble(XsltFunctions.Substring(_cur_14.MoveNext() ? _cur_14.Current.Value : "", 2d, 2d))), "NaN")) {
                        _cur_15.Create(current, runtime.GetAtomizedName(94), runtime.GetAtomizedName(1));
                        if (string.Equals(XsltFunctions.Substring(_cur_15.MoveNext() ? _cur_15.Current.Value : "", 4d, 1d), ".")) {
                            break;
                        }
                    }
                    output.StartElementContentUnchecked();
                    _cur_16.Create(current, runtime.GetAtomizedName(94), runtime.GetAtomizedName(1));
                    output.WriteStringUnchecked(_cur_16.MoveNext() ? _cur_16.Current.Value : "");
                    break;
                }
            } else {
                output.StartElementContentUnchecked();
                _cur_17.Create(current, runtime.GetAtomizedName(94), runtime.GetAtomizedName(1));
                output.WriteStringUnchecked(_cur_17.MoveNext() ? _cur_17.Current.Value : "");
            }
            output.WriteEndElement();
            WriteAssistito(runtime, current, farmaci_stampa_icd9, farmaci_lista_antibiotici, farmaci_lista_56, opzione_icd9, codEsenzione, referring_doctor_contratto, io_id_paziente, codRegione, motivo, codice_pacc, testata_2, piano_AIFA, tipo_indirizzo, tipo_impegnativa, marca_non_esente, marca_r, diagnosi);
        }
        
        private static void WriteAssistito(XmlQueryRuntime runtime, XPathNavigator current, XPathNavigator farmaci_stampa_icd9, XPathNavigator farmaci_lista_antibiotici, XPathNavigator farmaci_lista_56, XPathNavigator opzione_icd9, XPathNavigator codEsenzione, XPathNavigator referring_doctor_contratto, XPathNavigator io_id_paziente, XPathNavigator codRegione, XPathNavigator motivo, XPathNavigator codice_pacc, XPathNavigator testata_2, XPathNavigator piano_AIFA, XPathNavigator tipo_indirizzo, XPathNavigator tipo_impegnativa, XPathNavigator marca_non_esente, XPathNavigator marca_r, XPathNavigator diagnosi) {
            ElementContentIterator _cur_1 = default(ElementContentIterator);
            ElementContentIterator _cur_2 = default(ElementContentIterator);
            ElementContentIterator _cur_3 = default(ElementContentIterator);
            ElementContentIterator _cur_4 = default(ElementContentIterator);
            ElementContentIterator _cur_5 = default(ElementContentIterator);
            ElementContentIterator _cur_6 = default(ElementContentIterator);
            ElementContentIterator _cur_7 = default(ElementContentIterator);
            ElementContentIterator _cur_8 = default(ElementContentIterator);
            ElementContentIterator _cur_9 = default(ElementContentIterator);
            ElementContentIterator _cur_10 = default(ElementContentIterator);
            XPathNavigator _iter1 = null;
            XPathNavigator _iter2 = null;
            XmlQueryOutput output = runtime.Output;
            bool noAslData = false;
            _cur_1.Create(current, runtime.GetAtomizedName(19), runtime.GetAtomizedName(1));
            while (_cur_1.MoveNext()) {
                if (string.Equals(_cur_1.Current.Value, "EE")) {
                    noAslData = true;
                    break;
                }
            }
            if (!noAslData) {
                _cur_2.Create(current, runtime.GetAtomizedName(19), runtime.GetAtomizedName(1));
                while (_cur_2.MoveNext()) {
                    if (string.Equals(_cur_2.Current.Value, "UE")) {
                        noAslData = true;
                        break;
                    }
                }
            }
            if (!noAslData) {
                _cur_3.Create(current, runtime.GetAtomizedName(19), runtime.GetAtomizedName(1));
                while (_cur_3.MoveNext()) {
                    if (string.Equals(_cur_3.Current.Value, "NE")) {
                        noAslData = true;
                        break;
                    }
                }
            }
            if (!noAslData) {
                _cur_4.Create(current, runtime.GetAtomizedName(19), runtime.GetAtomizedName(1));
                while (_cur_4.MoveNext()) {
                    if (string.Equals(_cur_4.Current.Value, "NX")) {
                        noAslData = true;
                        break;
                    }
                }
            }
            if (noAslData) {
                output.WriteStartElementLocalName("ProvAssistito");
                output.WriteNamespaceDeclarationUnchecked("tool", "http://www.sylenor.it/xslt-tools");
                output.WriteEndElement();
                output.WriteStartElementLocalName("AslAssistito");
                output.WriteNamespaceDeclarationUnchecked("tool", "http://www.sylenor.it/xslt-tools");
                output.WriteEndElement();
            } else {
                bool descrizionePresente = false;
                _iter1 = SyncToNavigator(_iter1, current);
                _iter1.MoveToRoot();
                _cur_5.Create(_iter1, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
                while (!descrizionePresente && _cur_5.MoveNext()) {
                    _cur_6.Create(_cur_5.Current, runtime.GetAtomizedName(6), runtime.GetAtomizedName(1));
                    while (!descrizionePresente && _cur_6.MoveNext()) {
                        _cur_7.Create(_cur_6.Current, runtime.GetAtomizedName(7), runtime.GetAtomizedName(1));
                        while (!descrizionePresente && _cur_7.MoveNext()) {
                            _iter2 = SyncToNavigator(_iter2, _cur_7.Current);
                            if (!_iter2.MoveToAttribute(runtime.GetAtomizedName(4), runtime.GetAtomizedName(1)) || !string.Equals(_iter2.Value, io_id_paziente.Value)) {
                                continue;
                            }
                            _cur_8.Create(_cur_7.Current, runtime.GetAtomizedName(41), runtime.GetAtomizedName(1));
                            while (!descrizionePresente && _cur_8.MoveNext()) {
                                _cur_9.Create(_cur_8.Current, runtime.GetAtomizedName(17), runtime.GetAtomizedName(1));
                                while (!descrizionePresente && _cur_9.MoveNext()) {
                                    _cur_10.Create(_cur_9.Current, runtime.GetAtomizedName(42), runtime.GetAtomizedName(1));
                                    while (_cur_10.MoveNext()) {
                                        if (!string.Equals(_cur_10.Current.Value, "")) {
                                            descrizionePresente = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                int assistitoName = descrizionePresente ? 41 : 43;
                string provValue = null;
                _iter1 = SyncToNavigator(_iter1, current);
                _iter1.MoveToRoot();
                _cur_5.Create(_iter1, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
                while (provValue == null && _cur_5.MoveNext()) {
                    _cur_6.Create(_cur_5.Current, runtime.GetAtomizedName(6), runtime.GetAtomizedName(1));
                    while (provValue == null && _cur_6.MoveNext()) {
                        _cur_7.Create(_cur_6.Current, runtime.GetAtomizedName(7), runtime.GetAtomizedName(1));
                        while (provValue == null && _cur_7.MoveNext()) {
                            _iter2 = SyncToNavigator(_iter2, _cur_7.Current);
                            if (!_iter2.MoveToAttribute(runtime.GetAtomizedName(4), runtime.GetAtomizedName(1)) || !string.Equals(_iter2.Value, io_id_paziente.Value)) {
                                continue;
                            }
                            _cur_8.Create(_cur_7.Current, runtime.GetAtomizedName(assistitoName), runtime.GetAtomizedName(1));
                            while (provValue == null && _cur_8.MoveNext()) {
                                _cur_9.Create(_cur_8.Current, runtime.GetAtomizedName(17), runtime.GetAtomizedName(1));
                                while (provValue == null && _cur_9.MoveNext()) {
                                    _cur_10.Create(_cur_9.Current, runtime.GetAtomizedName(42), runtime.GetAtomizedName(1));
                                    if (_cur_10.MoveNext()) {
                                        provValue = _cur_10.Current.Value;
                                    }
                                }
                            }
                        }
                    }
                }
                XPathNavigator provRtf = runtime.TextRtfConstruction(provValue ?? "", "file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl");
                string aslValue = null;
                _iter1 = SyncToNavigator(_iter1, current);
                _iter1.MoveToRoot();
                _cur_5.Create(_iter1, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
                while (aslValue == null && _cur_5.MoveNext()) {
                    _cur_6.Create(_cur_5.Current, runtime.GetAtomizedName(6), runtime.GetAtomizedName(1));
                    while (aslValue == null && _cur_6.MoveNext()) {
                        _cur_7.Create(_cur_6.Current, runtime.GetAtomizedName(7), runtime.GetAtomizedName(1));
                        while (aslValue == null && _cur_7.MoveNext()) {
                            _iter2 = SyncToNavigator(_iter2, _cur_7.Current);
                            if (!_iter2.MoveToAttribute(runtime.GetAtomizedName(4), runtime.GetAtomizedName(1)) || !string.Equals(_iter2.Value, io_id_paziente.Value)) {
                                continue;
                            }
                            _cur_8.Create(_cur_7.Current, runtime.GetAtomizedName(assistitoName), runtime.GetAtomizedName(1));
                            while (aslValue == null && _cur_8.MoveNext()) {
                                _cur_9.Create(_cur_8.Current, runtime.GetAtomizedName(17), runtime.GetAtomizedName(1));
                                while (aslValue == null && _cur_9.MoveNext()) {
                                    _cur_10.Create(_cur_9.Current, runtime.GetAtomizedName(24), runtime.GetAtomizedName(1));
                                    if (_cur_10.MoveNext()) {
                                        aslValue = _cur_10.Current.Value;
                                    }
                                }
                            }
                        }
                    }
                }
                XPathNavigator aslRtf = runtime.TextRtfConstruction(aslValue ?? "", "file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl");
                output.WriteStartElementLocalName("ProvAssistito");
                output.WriteNamespaceDeclarationUnchecked("tool", "http://www.sylenor.it/xslt-tools");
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
            ReadNoteAndMarks(runtime, current, diagnosi, marca_r, marca_non_esente, tipo_impegnativa, tipo_indirizzo, piano_AIFA, testata_2, codice_pacc, motivo, codRegione, io_id_paziente, referring_doctor_contratto, codEsenzione, opzione_icd9, farmaci_lista_56, farmaci_lista_antibiotici, farmaci_stampa_icd9);
        }
        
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
            WriteElencoPrescrizioni(runtime, current, nota_cuf_2, nota_cuf_1, marca_urg, diagnosi, marca_r, marca_non_esente, tipo_impegnativa, tipo_indirizzo, piano_AIFA, testata_2, codice_pacc, motivo, codRegione, io_id_paziente, referring_doctor_contratto, codEsenzione, opzione_icd9, farmaci_lista_56, farmaci_lista_antibiotici, farmaci_stampa_icd9, urgenza, marca_sra_s, marca_sra_r, marca_sra, marca_urg_b, marca_urg_d, marca_urg_p, marca_urg_u);
        }
    }
