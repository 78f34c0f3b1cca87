using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Xml.XPath;
using System.Xml.Xsl.Runtime;

[GeneratedCode("System.Xml.Xsl.XslCompiledTransform", "4.0.0.0")]
public static partial class MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF {

    private static byte[] staticData = new byte[] {
        0, 233, 253, 0, 0, 0, 0, 1, 1, 10, 1, 1, 2, 32, 32, 0, 0, 2, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0,
        0, 0, 0, 139, 0, 0, 0, 7, 114, 105, 99, 101, 116, 116, 101, 0, 7, 114, 105, 99, 101, 116, 116, 97, 11, 105, 109, 112, 101, 103, 110, 97,
        116, 105, 118, 101, 5, 105, 111, 95, 105, 100, 7, 77, 87, 95, 80, 85, 66, 76, 8, 112, 97, 122, 105, 101, 110, 116, 105, 8, 112, 97, 122, 105,
        101, 110, 116, 101, 11, 105, 109, 112, 101, 103, 110, 97, 116, 105, 118, 97, 8, 100, 105, 97, 103, 110, 111, 115, 105, 6, 109, 111, 116, 105, 118, 111,
        9, 116, 101, 115, 116, 97, 116, 97, 95, 50, 26, 114, 101, 102, 101, 114, 114, 105, 110, 103, 95, 100, 111, 99, 116, 111, 114, 95, 99, 111, 110, 116,
        114, 97, 116, 116, 111, 7, 116, 101, 115, 116, 97, 116, 97, 22, 99, 111, 100, 82, 101, 103, 105, 111, 110, 101, 65, 112, 112, 97, 114, 116, 101, 110,
        101, 110, 122, 97, 10, 99, 111, 100, 82, 101, 103, 105, 111, 110, 101, 14, 105, 111, 95, 105, 100, 95, 112, 97, 122, 105, 101, 110, 116, 101, 6, 99,
        111, 109, 117, 110, 101, 7, 109, 97, 114, 99, 97, 95, 114, 14, 116, 105, 112, 111, 95, 97, 115, 115, 105, 115, 116, 105, 116, 111, 16, 109, 97, 114,
        99, 97, 95, 110, 111, 110, 95, 101, 115, 101, 110, 116, 101, 16, 116, 105, 112, 111, 95, 105, 109, 112, 101, 103, 110, 97, 116, 105, 118, 97, 14, 116,
        105, 112, 111, 95, 105, 110, 100, 105, 114, 105, 122, 122, 111, 10, 112, 105, 97, 110, 111, 95, 65, 73, 70, 65, 3, 97, 115, 108, 11, 99, 111, 100,
        105, 99, 101, 95, 112, 97, 99, 99, 12, 99, 111, 100, 69, 115, 101, 110, 122, 105, 111, 110, 101, 10, 110, 111, 116, 97, 95, 99, 117, 102, 95, 49,
        10, 110, 111, 116, 97, 95, 99, 117, 102, 95, 50, 9, 109, 97, 114, 99, 97, 95, 117, 114, 103, 7, 117, 114, 103, 101, 110, 122, 97, 9, 109, 97,
        114, 99, 97, 95, 115, 114, 97, 11, 109, 97, 114, 99, 97, 95, 115, 114, 97, 95, 114, 11, 109, 97, 114, 99, 97, 95, 115, 114, 97, 95, 115, 11,
        109, 97, 114, 99, 97, 95, 117, 114, 103, 95, 98, 11, 109, 97, 114, 99, 97, 95, 117, 114, 103, 95, 100, 11, 109, 97, 114, 99, 97, 95, 117, 114,
        103, 95, 112, 11, 109, 97, 114, 99, 97, 95, 117, 114, 103, 95, 117, 23, 109, 111, 116, 105, 118, 97, 122, 105, 111, 110, 101, 83, 111, 115, 116, 105,
        116, 117, 105, 98, 105, 108, 101, 9, 112, 111, 115, 111, 108, 111, 103, 105, 97, 9, 100, 112, 112, 95, 100, 111, 112, 111, 50, 9, 114, 101, 115, 105,
        100, 101, 110, 122, 97, 9, 112, 114, 111, 118, 105, 110, 99, 105, 97, 9, 100, 111, 109, 105, 99, 105, 108, 105, 111, 9, 100, 112, 112, 95, 100, 111,
        112, 111, 51, 21, 110, 111, 116, 97, 95, 97, 99, 99, 101, 114, 116, 97, 109, 101, 110, 116, 111, 95, 113, 116, 97, 7, 102, 97, 114, 109, 97, 99,
        105, 7, 102, 97, 114, 109, 97, 99, 111, 10, 99, 111, 100, 105, 99, 101, 95, 97, 105, 99, 6, 99, 108, 97, 115, 115, 101, 8, 108, 105, 115, 116,
        97, 95, 53, 54, 10, 99, 111, 100, 105, 99, 101, 95, 97, 116, 99, 8, 112, 114, 111, 98, 108, 101, 109, 105, 8, 112, 114, 111, 98, 108, 101, 109,
        97, 11, 99, 111, 100, 105, 99, 101, 95, 105, 99, 100, 57, 9, 101, 115, 101, 110, 122, 105, 111, 110, 101, 12, 111, 112, 122, 105, 111, 110, 101, 95,
        105, 99, 100, 57, 14, 100, 97, 116, 97, 95, 99, 114, 101, 97, 122, 105, 111, 110, 101, 13, 111, 114, 97, 95, 99, 114, 101, 97, 122, 105, 111, 110,
        101, 12, 112, 114, 101, 115, 99, 114, 105, 122, 105, 111, 110, 105, 12, 112, 114, 101, 115, 99, 114, 105, 122, 105, 111, 110, 101, 2, 105, 100, 4, 116,
        105, 112, 111, 11, 100, 101, 115, 99, 114, 105, 122, 105, 111, 110, 101, 25, 99, 111, 100, 105, 99, 101, 95, 103, 114, 117, 112, 112, 111, 95, 101, 113,
        117, 105, 118, 97, 108, 101, 110, 122, 97, 30, 100, 101, 115, 99, 114, 105, 122, 105, 111, 110, 101, 95, 103, 114, 117, 112, 112, 111, 95, 101, 113, 117,
        105, 118, 97, 108, 101, 110, 122, 97, 24, 100, 101, 115, 99, 114, 105, 122, 105, 111, 110, 101, 95, 103, 114, 117, 112, 112, 111, 95, 98, 114, 101, 118,
        101, 17, 110, 111, 116, 97, 95, 97, 99, 99, 101, 114, 116, 97, 109, 101, 110, 116, 111, 11, 109, 111, 116, 105, 118, 97, 122, 105, 111, 110, 101, 8,
        113, 117, 97, 110, 116, 105, 116, 97, 10, 99, 111, 100, 105, 99, 101, 95, 116, 101, 114, 25, 105, 110, 102, 111, 114, 109, 97, 122, 105, 111, 110, 105,
        95, 97, 103, 103, 105, 117, 110, 116, 105, 118, 101, 95, 49, 21, 102, 97, 114, 109, 97, 99, 111, 95, 99, 111, 110, 116, 105, 110, 117, 97, 122, 105,
        111, 110, 101, 13, 110, 111, 116, 97, 95, 105, 110, 115, 117, 108, 105, 110, 97, 23, 105, 110, 102, 111, 114, 109, 97, 122, 105, 111, 110, 105, 95, 97,
        103, 103, 105, 117, 110, 116, 105, 118, 101, 0, 0, 0, 0, 0, 0, 0, 0, 12, 97, 99, 99, 101, 114, 116, 97, 109, 101, 110, 116, 105, 12, 97,
        99, 99, 101, 114, 116, 97, 109, 101, 110, 116, 111, 11, 118, 97, 108, 105, 100, 111, 95, 102, 105, 110, 111, 0, 0, 0, 0, 0, 0, 0, 4, 100,
        97, 116, 97, 8, 100, 105, 115, 112, 95, 114, 101, 103, 0, 0, 0, 0, 0, 0, 5, 109, 97, 114, 99, 97, 7, 97, 99, 99, 101, 115, 115, 111,
        0, 0, 0, 0, 0, 0, 0, 0, 0, 6, 99, 111, 100, 105, 99, 101, 6, 118, 105, 115, 105, 116, 101, 6, 118, 105, 115, 105, 116, 97, 8, 99,
        97, 116, 97, 108, 111, 103, 111, 11, 114, 105, 102, 101, 114, 105, 109, 101, 110, 116, 111, 15, 99, 111, 100, 105, 99, 101, 95, 99, 97, 116, 97, 108,
        111, 103, 111, 11, 112, 114, 101, 115, 116, 97, 122, 105, 111, 110, 105, 11, 112, 114, 101, 115, 116, 97, 122, 105, 111, 110, 101, 17, 97, 108, 116, 114,
        101, 95, 112, 114, 101, 115, 116, 97, 122, 105, 111, 110, 105, 17, 97, 108, 116, 114, 97, 95, 112, 114, 101, 115, 116, 97, 122, 105, 111, 110, 101, 12,
        116, 105, 112, 111, 95, 97, 99, 99, 101, 115, 115, 111, 11, 110, 117, 109, 101, 114, 111, 95, 110, 111, 116, 97, 0, 0, 0, 13, 110, 117, 109, 101,
        114, 111, 95, 115, 101, 100, 117, 116, 101, 0, 10, 99, 111, 100, 105, 99, 101, 95, 109, 101, 102, 0, 0, 0, 0, 2, 116, 118, 14, 105, 100, 101,
        110, 116, 105, 102, 105, 99, 97, 116, 105, 118, 111, 6, 118, 97, 108, 111, 114, 101, 14, 108, 105, 115, 116, 97, 95, 112, 114, 105, 111, 114, 105, 116,
        97, 8, 118, 97, 108, 105, 100, 105, 116, 97, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0,
        0, 0,
    };

    private static Type[] ebTypes = new Type[0];

    private static void Execute(XmlQueryRuntime runtime) {
      XmlQueryOutput output = runtime.Output;
      output.WriteStartRoot();
      Root(runtime, runtime.ExternalContext.DefaultDataSource);
      output.WriteEndRoot();
    }

    // match="/": one Impegnativa a MW_PUBL/impegnative/impegnativa, its variables the texts of its like-named children
    private static void Root(XmlQueryRuntime runtime, XPathNavigator current) {
      string baseUri = "file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl";
      XmlQueryOutput output = runtime.Output;
      List<XPathNavigator> documents = SelectChildElements(runtime, new List<XPathNavigator> { current }, 5);
      output.WriteStartElementLocalName("Impegnative");
      foreach (XPathNavigator impegnativa in SelectChildElements(runtime, SelectChildElements(runtime, documents, 3), 8)) {
        output.WriteStartElementLocalName("Impegnativa");
        XPathNavigator diagnosi = ChildText(runtime, impegnativa, 9);
        XPathNavigator motivo = ChildText(runtime, impegnativa, 10);
        XPathNavigator testata_2 = ChildText(runtime, impegnativa, 11);
        XPathNavigator referring_doctor_contratto = ChildText(runtime, impegnativa, 12);
        XPathNavigator codRegioneAppartenenza = ChildText(runtime, impegnativa, 14);
        XPathNavigator codRegione = ChildText(runtime, impegnativa, 15);
        XPathNavigator io_id_paziente = ChildText(runtime, impegnativa, 16);
        XPathNavigator marca_r = ChildText(runtime, impegnativa, 18);
        XPathNavigator marca_non_esente = ChildText(runtime, impegnativa, 20);
        XPathNavigator tipo_impegnativa = ChildText(runtime, impegnativa, 21);
        XPathNavigator tipo_indirizzo = ChildText(runtime, impegnativa, 22);
        XPathNavigator piano_AIFA = ChildText(runtime, impegnativa, 23);
        XPathNavigator codice_pacc = ChildText(runtime, impegnativa, 25);
        XPathNavigator codEsenzione = ChildText(runtime, impegnativa, 26);
        XPathNavigator opzione_icd9 = ChildText(runtime, impegnativa, 56);
        if (string.Equals(tipo_impegnativa.Value, "F")) {
          WriteCodDiagnosi(runtime, impegnativa, opzione_icd9, diagnosi, motivo, testata_2, referring_doctor_contratto, codRegioneAppartenenza, codRegione, io_id_paziente);
        } else {
          // as WriteCodDiagnosi: lista_56 "true", or a codice_atc J01, under the first or the second farmaco of a farmaci row
          bool lista56 = false;
          bool antibiotici = false;
          for (int keyPosition = 0; keyPosition < 2; keyPosition++) {
            List<XPathNavigator> keys = new List<XPathNavigator>();
            foreach (XPathNavigator farmaci in SelectChildElements(runtime, documents, 46)) {
              List<XPathNavigator> row = SelectChildElements(runtime, new List<XPathNavigator> { farmaci }, 47);
              if (row.Count > keyPosition) {
                keys.Add(row[keyPosition]);
              }
            }
            lista56 = lista56 || ContainsValue(SelectChildElements(runtime, keys, 50), "true");
            antibiotici = antibiotici || XsltFunctions.StartsWith(FirstValue(SelectChildElements(runtime, keys, 51)), "J01");
          }
          WriteHeader(runtime, impegnativa, diagnosi, marca_r, marca_non_esente, tipo_impegnativa, tipo_indirizzo, piano_AIFA, testata_2, codice_pacc, motivo, codRegione, io_id_paziente, referring_doctor_contratto, codEsenzione, opzione_icd9, runtime.TextRtfConstruction(lista56 ? "true" : "false", baseUri), runtime.TextRtfConstruction(antibiotici ? "true" : "false", baseUri), runtime.TextRtfConstruction(lista56 || antibiotici ? "true" : "false", baseUri));
        }
        output.WriteEndElement();
      }
      output.WriteEndElement();
    }

    private static void WriteElencoPrescrizioni(XmlQueryRuntime runtime, XPathNavigator contextNode, XPathNavigator nota_cuf_2, XPathNavigator nota_cuf_1, XPathNavigator marca_urg, XPathNavigator diagnosi, XPathNavigator marca_r, XPathNavigator marca_non_esente, XPathNavigator tipo_impegnativa, XPathNavigator tipo_indirizzo, XPathNavigator piano_AIFA, XPathNavigator testata_2, XPathNavigator codice_pacc, XPathNavigator motivo, XPathNavigator codRegione, XPathNavigator io_id_paziente, XPathNavigator referring_doctor_contratto, XPathNavigator codEsenzione, XPathNavigator opzione_icd9, XPathNavigator farmaci_lista_56, XPathNavigator farmaci_lista_antibiotici, XPathNavigator farmaci_stampa_icd9, XPathNavigator urgenza, XPathNavigator marca_sra_s, XPathNavigator marca_sra_r, XPathNavigator marca_sra, XPathNavigator marca_urg_b, XPathNavigator marca_urg_d, XPathNavigator marca_urg_p, XPathNavigator marca_urg_u) {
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
          double positionNumber = position;
          output.WriteStartElementLocalName("Prescrizione");

          // The prescrizione's id, which names its farmaco, accertamento or visita
          XPathNavigator idAttribute = prescription.Clone();
          XPathNavigator idPrescrizione = runtime.TextRtfConstruction(idAttribute.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) ? idAttribute.Value : "", baseUri);

          XPathNavigator root = prescription.Clone();
          root.MoveToRoot();
          List<XPathNavigator> documents = SelectChildElements(runtime, new List<XPathNavigator> { root }, 5);
          List<XPathNavigator> itemsA = SelectById(runtime, SelectChildElements(runtime, SelectChildElements(runtime, documents, 83), 84), idPrescrizione.Value);
          List<XPathNavigator> itemsV = SelectById(runtime, SelectChildElements(runtime, SelectChildElements(runtime, documents, 113), 114), idPrescrizione.Value);
          List<XPathNavigator> itemsF = SelectById(runtime, SelectChildElements(runtime, SelectChildElements(runtime, documents, 46), 47), idPrescrizione.Value);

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

          WriteRowDetails(runtime, prescription, typeANav, classNav, markedNav, noteSequence, codiceNav, idPrescrizione, notaCuf, positionNumber, marca_urg_u, marca_urg_p, marca_urg_d, marca_urg_b, marca_sra, marca_sra_r, marca_sra_s, urgenza, farmaci_stampa_icd9, farmaci_lista_antibiotici, farmaci_lista_56, opzione_icd9, codEsenzione, referring_doctor_contratto, io_id_paziente, codRegione, motivo, codice_pacc, testata_2, piano_AIFA, tipo_indirizzo, tipo_impegnativa, marca_non_esente, marca_r, diagnosi, marca_urg, nota_cuf_1, nota_cuf_2);
          output.WriteEndElement();
        }
      }
      WriteOtherRows(runtime, contextNode, marca_urg_u, marca_urg_p, marca_urg_d, marca_urg_b, marca_sra, marca_sra_r, marca_sra_s, urgenza, farmaci_stampa_icd9, farmaci_lista_antibiotici, farmaci_lista_56, opzione_icd9, codEsenzione, referring_doctor_contratto, io_id_paziente, codRegione, motivo, codice_pacc, testata_2, piano_AIFA, tipo_indirizzo, tipo_impegnativa, marca_non_esente, marca_r, diagnosi, marca_urg, nota_cuf_1, nota_cuf_2);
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

    private static List<XPathNavigator> SelectById(XmlQueryRuntime runtime, IList<XPathNavigator> nodes, string code) {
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

    // Text of the node's first child element of that name, as a variable holds it.
    private static XPathNavigator ChildText(XmlQueryRuntime runtime, XPathNavigator node, int nameIndex) {
      return runtime.TextRtfConstruction(FirstValue(SelectChildElements(runtime, new List<XPathNavigator> { node }, nameIndex)), "file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl");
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
