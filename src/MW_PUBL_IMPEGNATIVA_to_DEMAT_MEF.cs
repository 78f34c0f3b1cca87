using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Xml.XPath;
using System.Xml.Xsl.Runtime;

[GeneratedCode("System.Xml.Xsl.XslCompiledTransform", "4.0.0.0")]
public static partial class MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF {

    private static void bn(XmlQueryRuntime runtime, XPathNavigator contextNode, XPathNavigator nota_cuf_2, XPathNavigator nota_cuf_1, XPathNavigator marca_urg, XPathNavigator diagnosi, XPathNavigator marca_r, XPathNavigator marca_non_esente, XPathNavigator tipo_impegnativa, XPathNavigator tipo_indirizzo, XPathNavigator piano_AIFA, XPathNavigator testata_2, XPathNavigator codice_pacc, XPathNavigator motivo, XPathNavigator codRegione, XPathNavigator io_id_paziente, XPathNavigator referring_doctor_contratto, XPathNavigator codEsenzione, XPathNavigator opzione_icd9, XPathNavigator farmaci_lista_56, XPathNavigator farmaci_lista_antibiotici, XPathNavigator farmaci_stampa_icd9, XPathNavigator urgenza, XPathNavigator marca_sra_s, XPathNavigator marca_sra_r, XPathNavigator marca_sra, XPathNavigator marca_urg_b, XPathNavigator marca_urg_d, XPathNavigator marca_urg_p, XPathNavigator marca_urg_u) {
      string baseUri = "file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl";
      ElementContentIterator outerIterator = default(ElementContentIterator);
      ElementContentIterator prescriptionIterator = default(ElementContentIterator);
      XmlQueryNodeSequence noteSequence = null;
      XmlQueryOutput output = runtime.Output;
      output.WriteStartElementLocalName("ElencoPrescrizioni");
      output.WriteNamespaceDeclaration("tool", "http://www.sylenor.example/xslt-tools");
      int position = 0;
      for (outerIterator.Create(contextNode, runtime.GetAtomizedName(59), runtime.GetAtomizedName(1)); outerIterator.MoveNext(); ) {
        for (prescriptionIterator.Create(outerIterator.Current, runtime.GetAtomizedName(60), runtime.GetAtomizedName(1)); prescriptionIterator.MoveNext(); ) {
          XPathNavigator prescription = prescriptionIterator.Current;
          position++;
          double positionNumber = XsltConvert.ToDouble(position);
          output.WriteStartElementLocalName("Prescrizione");

          // Code of the prescription type
          XPathNavigator codeAttribute = prescription.Clone();
          XPathNavigator tipoRicetta = runtime.TextRtfConstruction(codeAttribute.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) ? codeAttribute.Value : "", baseUri);

          XPathNavigator root = prescription.Clone();
          root.MoveToRoot();
          List<XPathNavigator> documents = SelectChildElements(runtime, new List<XPathNavigator> { root }, 5);
          List<XPathNavigator> itemsA = SelectByCode(runtime, SelectChildElements(runtime, SelectChildElements(runtime, documents, 83), 84), tipoRicetta.Value);
          List<XPathNavigator> itemsV = SelectByCode(runtime, SelectChildElements(runtime, SelectChildElements(runtime, documents, 113), 114), tipoRicetta.Value);
          List<XPathNavigator> itemsF = SelectByCode(runtime, SelectChildElements(runtime, SelectChildElements(runtime, documents, 46), 47), tipoRicetta.Value);

          string codice;
          if (string.Equals(tipo_impegnativa.Value, "A")) {
            codice = FirstValue(SelectChildElements(runtime, itemsA, 112));
          } else if (string.Equals(tipo_impegnativa.Value, "V")) {
            codice = FirstValue(SelectChildElements(runtime, itemsV, 112));
          } else {
            codice = "";
          }
          XPathNavigator codiceNav = runtime.TextRtfConstruction(codice, baseUri);

          noteSequence = XmlQueryNodeSequence.CreateOrReuse(noteSequence);
          foreach (XPathNavigator note in SelectChildElements(runtime, itemsF, 63)) {
            noteSequence.AddClone(note);
          }

          string marked;
          if (string.Equals(tipo_impegnativa.Value, "F")) {
            string firstNote = noteSequence.Count > 0 ? noteSequence[0].Value : "";
            marked = XsltFunctions.Contains(firstNote, "®") ? "si" : "";
          } else {
            marked = "";
          }
          XPathNavigator markedNav = runtime.TextRtfConstruction(marked, baseUri);

          string typeA;
          if (string.Equals(tipo_impegnativa.Value, "F")) {
            typeA = ContainsValue(SelectChildElements(runtime, itemsF, 62), "A") ? "si" : "";
          } else {
            typeA = "";
          }
          XPathNavigator typeANav = runtime.TextRtfConstruction(typeA, baseUri);

          if (string.Equals(tipo_impegnativa.Value, "F")) {
            output.WriteStartElementLocalName("CodProdPrest");
            if (!string.Equals(typeANav.Value, "si")) {
              output.StartElementContentUnchecked();
              output.WriteStringUnchecked(FirstValue(SelectChildElements(runtime, itemsF, 48)));
            }
            output.WriteEndElement();
          } else if (string.Equals(tipo_impegnativa.Value, "A")) {
            WriteProductCode(runtime, output, itemsA, codRegione, codiceNav);
          } else if (string.Equals(tipo_impegnativa.Value, "V")) {
            WriteProductCode(runtime, output, itemsV, codRegione, codiceNav);
          }

          string classCode;
          if (string.Equals(markedNav.Value, "si")) {
            List<XPathNavigator> classValues = SelectChildElements(runtime, SelectChildElements(runtime, SelectChildElements(runtime, documents, 0), 2), 49);
            if (classValues.Count == 0 || ContainsValue(classValues, "")) {
              classCode = "4";
            } else if (string.Equals(codRegione.Value, "180") && XsltFunctions.Contains(classValues[0].Value, " *")) {
              classCode = XsltFunctions.Substring(XsltFunctions.SubstringAfter(classValues[0].Value, " *"), 3d, 1d);
            } else {
              classCode = XsltFunctions.Substring(classValues[0].Value, 1d, 1d);
            }
          } else {
            classCode = "";
          }
          XPathNavigator classNav = runtime.TextRtfConstruction(classCode, baseUri);

          runtime.StartRtfConstruction(baseUri, out output);
          if (positionNumber == 1d && !string.Equals(nota_cuf_1.Value, "")) {
            output.WriteStringUnchecked(nota_cuf_1.Value);
          }
          if (positionNumber == 2d && !string.Equals(nota_cuf_2.Value, "")) {
            output.WriteStringUnchecked(nota_cuf_2.Value);
          }
          XPathNavigator notaCuf = runtime.EndRtfConstruction(out output);

          bp(runtime, prescription, typeANav, classNav, markedNav, noteSequence, codiceNav, tipoRicetta, notaCuf, positionNumber, marca_urg_u, marca_urg_p, marca_urg_d, marca_urg_b, marca_sra, marca_sra_r, marca_sra_s, urgenza, farmaci_stampa_icd9, farmaci_lista_antibiotici, farmaci_lista_56, opzione_icd9, codEsenzione, referring_doctor_contratto, io_id_paziente, codRegione, motivo, codice_pacc, testata_2, piano_AIFA, tipo_indirizzo, tipo_impegnativa, marca_non_esente, marca_r, diagnosi, marca_urg, nota_cuf_1, nota_cuf_2);
          output.WriteEndElement();
        }
      }
      bo(runtime, contextNode, marca_urg_u, marca_urg_p, marca_urg_d, marca_urg_b, marca_sra, marca_sra_r, marca_sra_s, urgenza, farmaci_stampa_icd9, farmaci_lista_antibiotici, farmaci_lista_56, opzione_icd9, codEsenzione, referring_doctor_contratto, io_id_paziente, codRegione, motivo, codice_pacc, testata_2, piano_AIFA, tipo_indirizzo, tipo_impegnativa, marca_non_esente, marca_r, diagnosi, marca_urg, nota_cuf_1, nota_cuf_2);
      output.WriteEndElement();
    }

    private static void WriteProductCode(XmlQueryRuntime runtime, XmlQueryOutput output, List<XPathNavigator> items, XPathNavigator codRegione, XPathNavigator codice) {
      output.WriteStartElementLocalName("CodProdPrest");
      if (string.Equals(codRegione.Value, "170")) {
        output.StartElementContentUnchecked();
        List<XPathNavigator> references = SelectChildElements(runtime, items, 115);
        if (ContainsValue(SelectChildElements(runtime, references, 116), "REF_170000")) {
          output.WriteStringUnchecked(FirstValue(SelectChildElements(runtime, references, 117)));
        } else {
          output.WriteStringUnchecked(codice.Value);
        }
      } else if (codice.Value.Length > 0 && !XsltFunctions.StartsWith(codice.Value, "MW") && !XsltFunctions.StartsWith(codice.Value, "DRG")) {
        output.StartElementContentUnchecked();
        output.WriteStringUnchecked(codice.Value);
      }
      output.WriteEndElement();
    }

    private static List<XPathNavigator> SelectChildElements(XmlQueryRuntime runtime, IList<XPathNavigator> parents, int nameIndex) {
      List<XPathNavigator> children = new List<XPathNavigator>();
      ElementContentIterator iterator = default(ElementContentIterator);
      foreach (XPathNavigator parent in parents) {
        for (iterator.Create(parent, runtime.GetAtomizedName(nameIndex), runtime.GetAtomizedName(1)); iterator.MoveNext(); ) {
          children.Add(iterator.Current.Clone());
        }
      }
      return children;
    }

    private static List<XPathNavigator> SelectByCode(XmlQueryRuntime runtime, IList<XPathNavigator> nodes, string code) {
      List<XPathNavigator> matches = new List<XPathNavigator>();
      foreach (XPathNavigator node in nodes) {
        XPathNavigator attribute = node.Clone();
        if (attribute.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) && string.Equals(attribute.Value, code)) {
          matches.Add(node);
        }
      }
      return matches;
    }

    private static string FirstValue(IList<XPathNavigator> nodes) {
      return nodes.Count > 0 ? nodes[0].Value : "";
    }

    private static bool ContainsValue(IList<XPathNavigator> nodes, string value) {
      foreach (XPathNavigator node in nodes) {
        if (string.Equals(node.Value, value)) {
          return true;
        }
      }
      return false;
    }

}
