using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Xml.Xsl.Runtime;

public static partial class MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF {

    private static void WriteOtherRows(XmlQueryRuntime runtime, XPathNavigator input, XPathNavigator marca_urg_u, XPathNavigator marca_urg_p, XPathNavigator marca_urg_d, XPathNavigator marca_urg_b, XPathNavigator marca_sra, XPathNavigator marca_sra_r, XPathNavigator marca_sra_s, XPathNavigator urgenza, XPathNavigator farmaci_stampa_icd9, XPathNavigator farmaci_lista_antibiotici, XPathNavigator farmaci_lista_56, XPathNavigator opzione_icd9, XPathNavigator codEsenzione, XPathNavigator referring_doctor_contratto, XPathNavigator io_id_paziente, XPathNavigator codRegione, XPathNavigator motivo, XPathNavigator codice_pacc, XPathNavigator testata_2, XPathNavigator piano_AIFA, XPathNavigator tipo_indirizzo, XPathNavigator tipo_impegnativa, XPathNavigator marca_non_esente, XPathNavigator marca_r, XPathNavigator diagnosi, XPathNavigator marca_urg, XPathNavigator nota_cuf_1, XPathNavigator nota_cuf_2) {
        WritePrestazioni(runtime, input, nota_cuf_2, nota_cuf_1, marca_urg, diagnosi, marca_r, marca_non_esente, tipo_impegnativa, tipo_indirizzo, piano_AIFA, testata_2, codice_pacc, motivo, codRegione, io_id_paziente, referring_doctor_contratto, codEsenzione, opzione_icd9, farmaci_lista_56, farmaci_lista_antibiotici, farmaci_stampa_icd9, urgenza, marca_sra_s, marca_sra_r, marca_sra, marca_urg_b, marca_urg_d, marca_urg_p, marca_urg_u);
    }

    private static void WriteRowDetails(XmlQueryRuntime runtime, XPathNavigator prescription, XPathNavigator solo_principio_attivo, XPathNavigator motivo_per_non_sostituibile, XPathNavigator non_sostituibile, IList<XPathNavigator> nome_prescrizione, XPathNavigator codice_nomenclatore_tariffario, XPathNavigator io_id_prescrizione, XPathNavigator nota_cuf, double num_riga, XPathNavigator marca_urg_u, XPathNavigator marca_urg_p, XPathNavigator marca_urg_d, XPathNavigator marca_urg_b, XPathNavigator marca_sra, XPathNavigator marca_sra_r, XPathNavigator marca_sra_s, XPathNavigator urgenza, XPathNavigator farmaci_stampa_icd9, XPathNavigator farmaci_lista_antibiotici, XPathNavigator farmaci_lista_56, XPathNavigator opzione_icd9, XPathNavigator codEsenzione, XPathNavigator referring_doctor_contratto, XPathNavigator io_id_paziente, XPathNavigator codRegione, XPathNavigator motivo, XPathNavigator codice_pacc, XPathNavigator testata_2, XPathNavigator piano_AIFA, XPathNavigator tipo_indirizzo, XPathNavigator tipo_impegnativa, XPathNavigator marca_non_esente, XPathNavigator marca_r, XPathNavigator diagnosi, XPathNavigator marca_urg, XPathNavigator nota_cuf_1, XPathNavigator nota_cuf_2) {
        WriteDescrProdPrest(runtime, prescription, solo_principio_attivo, motivo_per_non_sostituibile, non_sostituibile, nome_prescrizione, codice_nomenclatore_tariffario, io_id_prescrizione, nota_cuf, num_riga, nota_cuf_2, nota_cuf_1, marca_urg, diagnosi, marca_r, marca_non_esente, tipo_impegnativa, tipo_indirizzo, piano_AIFA, testata_2, codice_pacc, motivo, codRegione, io_id_paziente, referring_doctor_contratto, codEsenzione, opzione_icd9, farmaci_lista_56, farmaci_lista_antibiotici, farmaci_stampa_icd9, urgenza, marca_sra_s, marca_sra_r, marca_sra, marca_urg_b, marca_urg_d, marca_urg_p, marca_urg_u);
    }

    private static void WritePrestazioni(XmlQueryRuntime runtime, XPathNavigator input, XPathNavigator nota_cuf_2, XPathNavigator nota_cuf_1, XPathNavigator marca_urg, XPathNavigator diagnosi, XPathNavigator marca_r, XPathNavigator marca_non_esente, XPathNavigator tipo_impegnativa, XPathNavigator tipo_indirizzo, XPathNavigator piano_AIFA, XPathNavigator testata_2, XPathNavigator codice_pacc, XPathNavigator motivo, XPathNavigator codRegione, XPathNavigator io_id_paziente, XPathNavigator referring_doctor_contratto, XPathNavigator codEsenzione, XPathNavigator opzione_icd9, XPathNavigator farmaci_lista_56, XPathNavigator farmaci_lista_antibiotici, XPathNavigator farmaci_stampa_icd9, XPathNavigator urgenza, XPathNavigator marca_sra_s, XPathNavigator marca_sra_r, XPathNavigator marca_sra, XPathNavigator marca_urg_b, XPathNavigator marca_urg_d, XPathNavigator marca_urg_p, XPathNavigator marca_urg_u) {
        ElementContentIterator iterator0 = default, iterator1 = default;
        XPathNavigator loc0 = default;
        ElementContentIterator iterator2 = default;
        XPathNavigator loc1 = default;
        ElementContentIterator iterator3 = default, iterator4 = default;
        XPathNavigator loc2 = default;
        ElementContentIterator iterator5 = default, iterator6 = default;
        XPathNavigator loc3 = default;
        ElementContentIterator iterator7 = default, iterator8 = default;
        XPathNavigator loc4 = default;
        ElementContentIterator iterator9 = default, iterator10 = default, iterator11 = default;
        XPathNavigator loc5 = default;
        ElementContentIterator iterator12 = default, iterator13 = default;
        XPathNavigator loc6 = default;
        ElementContentIterator iterator14 = default, iterator15 = default, iterator16 = default;
        XPathNavigator loc7 = default;
        ElementContentIterator iterator17 = default, iterator18 = default;
        XPathNavigator loc8 = default;
        ElementContentIterator iterator19 = default, iterator20 = default;
        XmlQueryNodeSequence loc9 = default;
        XmlQueryOutput output = runtime.Output;
        iterator0.Create(input, runtime.GetAtomizedName(118), runtime.GetAtomizedName(1));
        while (iterator0.MoveNext()) {
            iterator1.Create(iterator0.Current, runtime.GetAtomizedName(119), runtime.GetAtomizedName(1));
            while (iterator1.MoveNext()) {
                output.WriteStartElementLocalName("Prescrizione");
                output.WriteNamespaceDeclaration("tool", "http://www.millewin.it/xslt-tools");
                loc0 = SyncToNavigator(loc0, iterator1.Current);
                XPathNavigator rowRef = runtime.TextRtfConstruction(loc0.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) ? loc0.Value : "", "file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl");

                loc1 = SyncToNavigator(loc1, iterator1.Current);
                loc1.MoveToRoot();
                iterator2.Create(loc1, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
                string prodCodeText = "";
                bool prodCodeFound = false;
                while (!prodCodeFound && iterator2.MoveNext()) {
                    iterator3.Create(iterator2.Current, runtime.GetAtomizedName(83), runtime.GetAtomizedName(1));
                    while (!prodCodeFound && iterator3.MoveNext()) {
                        iterator4.Create(iterator3.Current, runtime.GetAtomizedName(84), runtime.GetAtomizedName(1));
                        while (!prodCodeFound && iterator4.MoveNext()) {
                            loc2 = SyncToNavigator(loc2, iterator4.Current);
                            if (loc2.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) && string.Equals(loc2.Value, rowRef.Value)) {
                                iterator5.Create(iterator4.Current, runtime.GetAtomizedName(112), runtime.GetAtomizedName(1));
                                if (iterator5.MoveNext()) {
                                    prodCodeText = iterator5.Current.Value;
                                    prodCodeFound = true;
                                }
                            }
                        }
                    }
                }
                XPathNavigator prodCode = runtime.TextRtfConstruction(prodCodeText, "file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl");

                if (string.Equals(tipo_impegnativa.Value, "A")) {
                    output.WriteStartElementLocalName("CodProdPrest");
                    output.StartElementContentUnchecked();
                    loc3 = SyncToNavigator(loc3, iterator1.Current);
                    loc3.MoveToRoot();
                    iterator6.Create(loc3, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
                    string codeText = "";
                    bool codeFound = false;
                    while (!codeFound && iterator6.MoveNext()) {
                        iterator7.Create(iterator6.Current, runtime.GetAtomizedName(83), runtime.GetAtomizedName(1));
                        while (!codeFound && iterator7.MoveNext()) {
                            iterator8.Create(iterator7.Current, runtime.GetAtomizedName(84), runtime.GetAtomizedName(1));
                            while (!codeFound && iterator8.MoveNext()) {
                                loc4 = SyncToNavigator(loc4, iterator8.Current);
                                if (loc4.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) && string.Equals(loc4.Value, rowRef.Value)) {
                                    iterator9.Create(iterator8.Current, runtime.GetAtomizedName(115), runtime.GetAtomizedName(1));
                                    while (!codeFound && iterator9.MoveNext()) {
                                        iterator10.Create(iterator9.Current, runtime.GetAtomizedName(117), runtime.GetAtomizedName(1));
                                        if (iterator10.MoveNext()) {
                                            codeText = iterator10.Current.Value;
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
                    if (string.Equals(codRegione.Value, "170")) {
                        output.StartElementContentUnchecked();
                        loc5 = SyncToNavigator(loc5, iterator1.Current);
                        loc5.MoveToRoot();
                        iterator11.Create(loc5, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
                        bool hasRef = false;
                        while (!hasRef && iterator11.MoveNext()) {
                            iterator12.Create(iterator11.Current, runtime.GetAtomizedName(113), runtime.GetAtomizedName(1));
                            while (!hasRef && iterator12.MoveNext()) {
                                iterator13.Create(iterator12.Current, runtime.GetAtomizedName(114), runtime.GetAtomizedName(1));
                                while (!hasRef && iterator13.MoveNext()) {
                                    loc6 = SyncToNavigator(loc6, iterator13.Current);
                                    if (loc6.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) && string.Equals(loc6.Value, rowRef.Value)) {
                                        iterator14.Create(iterator13.Current, runtime.GetAtomizedName(115), runtime.GetAtomizedName(1));
                                        while (!hasRef && iterator14.MoveNext()) {
                                            iterator15.Create(iterator14.Current, runtime.GetAtomizedName(116), runtime.GetAtomizedName(1));
                                            while (!hasRef && iterator15.MoveNext()) {
                                                if (string.Equals(iterator15.Current.Value, "REF_170000"))
                                                    hasRef = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        string regionCodeText;
                        if (hasRef) {
                            regionCodeText = "";
                            bool regionCodeFound = false;
                            loc7 = SyncToNavigator(loc7, iterator1.Current);
                            loc7.MoveToRoot();
                            iterator16.Create(loc7, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
                            while (!regionCodeFound && iterator16.MoveNext()) {
                                iterator17.Create(iterator16.Current, runtime.GetAtomizedName(113), runtime.GetAtomizedName(1));
                                while (!regionCodeFound && iterator17.MoveNext()) {
                                    iterator18.Create(iterator17.Current, runtime.GetAtomizedName(114), runtime.GetAtomizedName(1));
                                    while (!regionCodeFound && iterator18.MoveNext()) {
                                        loc8 = SyncToNavigator(loc8, iterator18.Current);
                                        if (loc8.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) && string.Equals(loc8.Value, rowRef.Value)) {
                                            iterator19.Create(iterator18.Current, runtime.GetAtomizedName(115), runtime.GetAtomizedName(1));
                                            while (!regionCodeFound && iterator19.MoveNext()) {
                                                iterator20.Create(iterator19.Current, runtime.GetAtomizedName(117), runtime.GetAtomizedName(1));
                                                if (iterator20.MoveNext()) {
                                                    regionCodeText = iterator20.Current.Value;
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
                            loc9 = XmlQueryNodeSequence.CreateOrReuse(loc9, prodCode);
                            WriteReplaced(runtime, loc9, ".", "");
                        }
                    }
                    else if (prodCode.Value.Length > 0 && !XsltFunctions.StartsWith(prodCode.Value, "MW") && !XsltFunctions.StartsWith(prodCode.Value, "DRG")) {
                        output.StartElementContentUnchecked();
                        output.WriteStringUnchecked(prodCode.Value);
                    }
                    output.WriteEndElement();
                }
                publ_dettaglio_riga(runtime, iterator1.Current, prodCode, rowRef, marca_urg_u, marca_urg_p, marca_urg_d, marca_urg_b, marca_sra, marca_sra_r, marca_sra_s, urgenza, farmaci_stampa_icd9, farmaci_lista_antibiotici, farmaci_lista_56, opzione_icd9, codEsenzione, referring_doctor_contratto, io_id_paziente, codRegione, motivo, codice_pacc, testata_2, piano_AIFA, tipo_indirizzo, tipo_impegnativa, marca_non_esente, marca_r, diagnosi, marca_urg, nota_cuf_1, nota_cuf_2);
                output.WriteEndElement();
            }
        }
        WriteAltrePrestazioni(runtime, input, marca_urg_u, marca_urg_p, marca_urg_d, marca_urg_b, marca_sra, marca_sra_r, marca_sra_s, urgenza, farmaci_stampa_icd9, farmaci_lista_antibiotici, farmaci_lista_56, opzione_icd9, codEsenzione, referring_doctor_contratto, io_id_paziente, codRegione, motivo, codice_pacc, testata_2, piano_AIFA, tipo_indirizzo, tipo_impegnativa, marca_non_esente, marca_r, diagnosi, marca_urg, nota_cuf_1, nota_cuf_2);
    }

    private static void WriteDescrProdPrest(XmlQueryRuntime runtime, XPathNavigator prescription, XPathNavigator solo_principio_attivo, XPathNavigator motivo_per_non_sostituibile, XPathNavigator non_sostituibile, IList<XPathNavigator> nome_prescrizione, XPathNavigator codice_nomenclatore_tariffario, XPathNavigator io_id_prescrizione, XPathNavigator nota_cuf, double num_riga, XPathNavigator nota_cuf_2, XPathNavigator nota_cuf_1, XPathNavigator marca_urg, XPathNavigator diagnosi, XPathNavigator marca_r, XPathNavigator marca_non_esente, XPathNavigator tipo_impegnativa, XPathNavigator tipo_indirizzo, XPathNavigator piano_AIFA, XPathNavigator testata_2, XPathNavigator codice_pacc, XPathNavigator motivo, XPathNavigator codRegione, XPathNavigator io_id_paziente, XPathNavigator referring_doctor_contratto, XPathNavigator codEsenzione, XPathNavigator opzione_icd9, XPathNavigator farmaci_lista_56, XPathNavigator farmaci_lista_antibiotici, XPathNavigator farmaci_stampa_icd9, XPathNavigator urgenza, XPathNavigator marca_sra_s, XPathNavigator marca_sra_r, XPathNavigator marca_sra, XPathNavigator marca_urg_b, XPathNavigator marca_urg_d, XPathNavigator marca_urg_p, XPathNavigator marca_urg_u) {
        XmlQueryOutput output = runtime.Output;
        output.WriteStartElementLocalName("DescrProdPrest");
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
        output.WriteStartElementLocalName("Quantita");
        output.StartElementContentUnchecked();
        output.WriteStringUnchecked(ChildText(runtime, prescription, 69).Value);
        output.WriteEndElement();
        WriteGruppoEquival(runtime, prescription, marca_urg_u, marca_urg_p, marca_urg_d, marca_urg_b, marca_sra, marca_sra_r, marca_sra_s, urgenza, farmaci_stampa_icd9, farmaci_lista_antibiotici, farmaci_lista_56, opzione_icd9, codEsenzione, referring_doctor_contratto, io_id_paziente, codRegione, motivo, codice_pacc, testata_2, piano_AIFA, tipo_indirizzo, tipo_impegnativa, marca_non_esente, marca_r, diagnosi, marca_urg, nota_cuf_1, nota_cuf_2, num_riga, nota_cuf, io_id_prescrizione, codice_nomenclatore_tariffario, nome_prescrizione, non_sostituibile, motivo_per_non_sostituibile, solo_principio_attivo);
    }
}
