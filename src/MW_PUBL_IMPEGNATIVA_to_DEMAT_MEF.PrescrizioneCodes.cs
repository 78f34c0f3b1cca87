/*
 * Writes the Prescrizione1, Prescrizione2, CodCatalogoPrescr and ListaPriorita elements for the
 * prescription whose id is in io_id_prescrizione, straight into the runtime's output, so they
 * appear in the order the calls run. WritePrescrizione1And2 writes the first two elements and then
 * calls WriteCodCatalogoPrescr, which writes the next two and then calls WriteTipoAccesso. Each
 * call passes on the whole parameter set. CollectPrescriptionNodes finds the nodes under the
 * matching prescription entry, and FirstUnionValue picks the first of two such node lists in
 * document order. SyncToNavigator reuses or clones navigators, so the walks never move the
 * caller's navigators.
 */
using System.Collections.Generic;
using System.Xml.XPath;
using System.Xml.Xsl.Runtime;

public static partial class MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF {

    /// <summary>
    /// Writes Prescrizione1 as "TV;" or empty, and Prescrizione2 as a "#" and "^" joined text, then
    /// continues the element chain through WriteCodCatalogoPrescr.
    /// </summary>
    private static void WritePrescrizione1And2(XmlQueryRuntime runtime, XPathNavigator prescription, XPathNavigator informazioni_aggiuntive, XPathNavigator nota_insulina, XPathNavigator codice_atc, XPathNavigator farmaco_continuazione, XPathNavigator informazioni_aggiuntive_1, XPathNavigator codice_ter, XPathNavigator motivazione, XPathNavigator descrizione, XPathNavigator nota_accertamento, XPathNavigator nota_accertamento_qta, XPathNavigator solo_principio_attivo, XPathNavigator motivo_per_non_sostituibile, XPathNavigator non_sostituibile, IList<XPathNavigator> nome_prescrizione, XPathNavigator codice_nomenclatore_tariffario, XPathNavigator io_id_prescrizione, XPathNavigator nota_cuf, double num_riga, XPathNavigator nota_cuf_2, XPathNavigator nota_cuf_1, XPathNavigator marca_urg, XPathNavigator diagnosi, XPathNavigator marca_r, XPathNavigator marca_non_esente, XPathNavigator tipo_impegnativa, XPathNavigator tipo_indirizzo, XPathNavigator piano_AIFA, XPathNavigator testata_2, XPathNavigator codice_pacc, XPathNavigator motivo, XPathNavigator codRegione, XPathNavigator io_id_paziente, XPathNavigator referring_doctor_contratto, XPathNavigator codEsenzione, XPathNavigator opzione_icd9, XPathNavigator farmaci_lista_56, XPathNavigator farmaci_lista_antibiotici, XPathNavigator farmaci_stampa_icd9, XPathNavigator urgenza, XPathNavigator marca_sra_s, XPathNavigator marca_sra_r, XPathNavigator marca_sra, XPathNavigator marca_urg_b, XPathNavigator marca_urg_d, XPathNavigator marca_urg_p, XPathNavigator marca_urg_u, XPathNavigator catalog, XPathNavigator numero_nota, XPathNavigator numero_sedute, XPathNavigator motivazioneSostituibile, XPathNavigator posologia, XPathNavigator dpp_dopo2, XPathNavigator dpp_dopo3) {
      XmlQueryOutput output = runtime.Output;
      output.WriteStartElementLocalName("Prescrizione1");
      output.WriteNamespaceDeclarationUnchecked("tool", "http://www.millewin.it/xslt-tools");
      output.StartElementContentUnchecked();
      {
        string prescrizione1Text = "";
        // A grandChildName of -1 collects the children named 134 themselves. The first child whose
        // value is exactly "true" gives "TV;". For example, values "false","true" give "TV;",
        // while "True" or no such child leaves the element empty.
        foreach (XPathNavigator priorityFlag in CollectPrescriptionNodes(runtime, prescription, 83, 84, io_id_prescrizione.Value, 134, -1)) {
          if (string.Equals(priorityFlag.Value, "true")) {
            prescrizione1Text = "TV;";
            break;
          }
        }
        output.WriteStringUnchecked(prescrizione1Text);
      }
      output.WriteEndElement();
      output.WriteStartElementLocalName("Prescrizione2");
      output.WriteNamespaceDeclarationUnchecked("tool", "http://www.millewin.it/xslt-tools");
      // Content is written only for region "050" with a tipo_impegnativa other than "F". In every
      // other case the element is opened and closed with no content and no call to
      // StartElementContentUnchecked.
      if (string.Equals(codRegione.Value, "050") && !string.Equals(tipo_impegnativa.Value, "F")) {
        output.StartElementContentUnchecked();
        // The writer is kept here because StartRtfConstruction replaces output through its out
        // parameter. The finished text must still go to the Prescrizione2 element.
        XmlQueryOutput prescrizione2Output = output;
        ElementContentIterator iterLista = new ElementContentIterator();
        XPathNavigator copyRoot = null;
        ElementContentIterator iterArray = new ElementContentIterator();
        ElementContentIterator iterItem = new ElementContentIterator();
        ElementContentIterator iterId = new ElementContentIterator();
        string firstIdText = "";
        // found stops all three loops at the first id found. The walk applies no filter on
        // io_id_prescrizione, so it takes the first item in the whole document that has an id
        // child.
        bool found = false;
        // copyRoot is null here, so this clones prescription, and MoveToRoot leaves the caller's
        // navigator where it was.
        copyRoot = SyncToNavigator(copyRoot, prescription);
        copyRoot.MoveToRoot();
        iterLista.Create(copyRoot, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
        while (!found && iterLista.MoveNext()) {
          iterArray.Create(iterLista.Current, runtime.GetAtomizedName(13), runtime.GetAtomizedName(1));
          while (!found && iterArray.MoveNext()) {
            iterItem.Create(iterArray.Current, runtime.GetAtomizedName(135), runtime.GetAtomizedName(1));
            while (!found && iterItem.MoveNext()) {
              iterId.Create(iterItem.Current, runtime.GetAtomizedName(136), runtime.GetAtomizedName(1));
              // Only the first id child of each item is read. An item with no id child lets the
              // search go on to the next item.
              if (iterId.MoveNext()) {
                firstIdText = iterId.Current.Value;
                found = true;
              }
            }
          }
        }
        // If no id was found, the fragment holds an empty string, and the prefix test below fails.
        XPathNavigator identificativo = runtime.TextRtfConstruction(firstIdText, "file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl");
        StringConcat prescrizione2 = new StringConcat();
        prescrizione2.Clear();
        // The two lists are merged, and the first node in document order wins, whichever list it
        // came from. If both lists are empty, the text is empty.
        string prestazioniText = FirstUnionValue(runtime,
          CollectPrescriptionNodes(runtime, prescription, 83, 84, io_id_prescrizione.Value, 115, 117),
          CollectPrescriptionNodes(runtime, prescription, 113, 114, io_id_prescrizione.Value, 115, 117));
        prescrizione2.Concat(runtime.TextRtfConstruction(prestazioniText, "file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl").Value);
        // The result has the form prestazioni#mef^suffix. For example, "X1", "M2" and
        // identificativo "VENETO-123" give "X1#M2^123". The same values without the prefix give
        // "X1#M2^".
        prescrizione2.Concat("#");
        string mefText = FirstUnionValue(runtime,
          CollectPrescriptionNodes(runtime, prescription, 83, 84, io_id_prescrizione.Value, 129, -1),
          CollectPrescriptionNodes(runtime, prescription, 113, 114, io_id_prescrizione.Value, 129, -1));
        prescrizione2.Concat(runtime.TextRtfConstruction(mefText, "file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl").Value);
        prescrizione2.Concat("^");
        // From here, output writes into a fragment that is separate from the document.
        runtime.StartRtfConstruction("file:///c:/My_Projects_GIT/MilleCommons/Eu.Teltaza.MilleCommons.Utility/Sources/MW_PUBL_IMPEGNATIVA_to_DEMAT_MEF.xsl", out output);
        // SubstringAfter returns the text after the first "VENETO-". So "VENETO-VENETO-9" yields
        // "VENETO-9".
        if (XsltFunctions.StartsWith(identificativo.Value, "VENETO-")) {
          output.WriteStringUnchecked(XsltFunctions.SubstringAfter(identificativo.Value, "VENETO-"));
        }
        // EndRtfConstruction hands back the outer writer through out, so the WriteEndElement below
        // closes Prescrizione2 on the main output.
        prescrizione2.Concat(runtime.EndRtfConstruction(out output).Value);
        prescrizione2Output.WriteStringUnchecked(prescrizione2.GetResult());
      }
      output.WriteEndElement();
      // The arguments are all XPathNavigator values, apart from num_riga and nome_prescrizione,
      // and they go in a different order from this method's own parameters. A swap between two
      // navigators would still compile, so the order must be checked against the callee's
      // signature by position.
      WriteCodCatalogoPrescr(runtime, prescription, dpp_dopo3, dpp_dopo2, posologia, motivazioneSostituibile, numero_sedute, numero_nota, catalog, marca_urg_u, marca_urg_p, marca_urg_d, marca_urg_b, marca_sra, marca_sra_r, marca_sra_s, urgenza, farmaci_stampa_icd9, farmaci_lista_antibiotici, farmaci_lista_56, opzione_icd9, codEsenzione, referring_doctor_contratto, io_id_paziente, codRegione, motivo, codice_pacc, testata_2, piano_AIFA, tipo_indirizzo, tipo_impegnativa, marca_non_esente, marca_r, diagnosi, marca_urg, nota_cuf_1, nota_cuf_2, num_riga, nota_cuf, io_id_prescrizione, codice_nomenclatore_tariffario, nome_prescrizione, non_sostituibile, motivo_per_non_sostituibile, solo_principio_attivo, nota_accertamento_qta, nota_accertamento, descrizione, motivazione, codice_ter, informazioni_aggiuntive_1, farmaco_continuazione, codice_atc, nota_insulina, informazioni_aggiuntive);
    }


    /// <summary>
    /// Writes CodCatalogoPrescr and ListaPriorita for the current prescription, then passes control
    /// to WriteTipoAccesso.
    /// </summary>
    private static void WriteCodCatalogoPrescr(XmlQueryRuntime runtime, XPathNavigator prescription, XPathNavigator dpp_dopo3, XPathNavigator dpp_dopo2, XPathNavigator posologia, XPathNavigator motivazioneSostituibile, XPathNavigator numero_sedute, XPathNavigator numero_nota, XPathNavigator catalog, XPathNavigator marca_urg_u, XPathNavigator marca_urg_p, XPathNavigator marca_urg_d, XPathNavigator marca_urg_b, XPathNavigator marca_sra, XPathNavigator marca_sra_r, XPathNavigator marca_sra_s, XPathNavigator urgenza, XPathNavigator farmaci_stampa_icd9, XPathNavigator farmaci_lista_antibiotici, XPathNavigator farmaci_lista_56, XPathNavigator opzione_icd9, XPathNavigator codEsenzione, XPathNavigator referring_doctor_contratto, XPathNavigator io_id_paziente, XPathNavigator codRegione, XPathNavigator motivo, XPathNavigator codice_pacc, XPathNavigator testata_2, XPathNavigator piano_AIFA, XPathNavigator tipo_indirizzo, XPathNavigator tipo_impegnativa, XPathNavigator marca_non_esente, XPathNavigator marca_r, XPathNavigator diagnosi, XPathNavigator marca_urg, XPathNavigator nota_cuf_1, XPathNavigator nota_cuf_2, double num_riga, XPathNavigator nota_cuf, XPathNavigator io_id_prescrizione, XPathNavigator codice_nomenclatore_tariffario, IList<XPathNavigator> nome_prescrizione, XPathNavigator non_sostituibile, XPathNavigator motivo_per_non_sostituibile, XPathNavigator solo_principio_attivo, XPathNavigator nota_accertamento_qta, XPathNavigator nota_accertamento, XPathNavigator descrizione, XPathNavigator motivazione, XPathNavigator codice_ter, XPathNavigator informazioni_aggiuntive_1, XPathNavigator farmaco_continuazione, XPathNavigator codice_atc, XPathNavigator nota_insulina, XPathNavigator informazioni_aggiuntive) {
      XmlQueryOutput output = runtime.Output;
      output.WriteStartElementLocalName("CodCatalogoPrescr");
      output.WriteNamespaceDeclarationUnchecked("tool", "http://www.millewin.it/xslt-tools");
      output.StartElementContentUnchecked();
      {
        string catalogoText;
        // Type "A" reads the list made of 83 and 84, type "V" reads the one made of 113 and 114,
        // and any other type writes an empty element.
        if (string.Equals(tipo_impegnativa.Value, "A")) {
          List<XPathNavigator> catalogoNodes = CollectPrescriptionNodes(runtime, prescription, 83, 84, io_id_prescrizione.Value, 115, 117);
          // Takes the first node found in document order. It is not merged across both lists the
          // way Prescrizione2 merges them.
          catalogoText = catalogoNodes.Count > 0 ? catalogoNodes[0].Value : "";
        } else if (string.Equals(tipo_impegnativa.Value, "V")) {
          List<XPathNavigator> catalogoNodes = CollectPrescriptionNodes(runtime, prescription, 113, 114, io_id_prescrizione.Value, 115, 117);
          catalogoText = catalogoNodes.Count > 0 ? catalogoNodes[0].Value : "";
        } else {
          catalogoText = "";
        }
        output.WriteStringUnchecked(catalogoText);
      }
      output.WriteEndElement();
      output.WriteStartElementLocalName("ListaPriorita");
      output.WriteNamespaceDeclarationUnchecked("tool", "http://www.millewin.it/xslt-tools");
      // Unlike CodCatalogoPrescr, types other than "A" and "V" never start content here, so
      // ListaPriorita stays an empty element.
      if (string.Equals(tipo_impegnativa.Value, "A")) {
        output.StartElementContentUnchecked();
        // A grandChildName of -1 takes the children named 137 directly, with no deeper step.
        List<XPathNavigator> prioritaNodes = CollectPrescriptionNodes(runtime, prescription, 83, 84, io_id_prescrizione.Value, 137, -1);
        output.WriteStringUnchecked(prioritaNodes.Count > 0 ? prioritaNodes[0].Value : "");
      } else if (string.Equals(tipo_impegnativa.Value, "V")) {
        output.StartElementContentUnchecked();
        List<XPathNavigator> prioritaNodes = CollectPrescriptionNodes(runtime, prescription, 113, 114, io_id_prescrizione.Value, 137, -1);
        output.WriteStringUnchecked(prioritaNodes.Count > 0 ? prioritaNodes[0].Value : "");
      }
      output.WriteEndElement();
      // Parameters are reordered again to match WriteTipoAccesso's signature by position.
      WriteTipoAccesso(runtime, prescription, informazioni_aggiuntive, nota_insulina, codice_atc, farmaco_continuazione, informazioni_aggiuntive_1, codice_ter, motivazione, descrizione, nota_accertamento, nota_accertamento_qta, solo_principio_attivo, motivo_per_non_sostituibile, non_sostituibile, nome_prescrizione, codice_nomenclatore_tariffario, io_id_prescrizione, nota_cuf, num_riga, nota_cuf_2, nota_cuf_1, marca_urg, diagnosi, marca_r, marca_non_esente, tipo_impegnativa, tipo_indirizzo, piano_AIFA, testata_2, codice_pacc, motivo, codRegione, io_id_paziente, referring_doctor_contratto, codEsenzione, opzione_icd9, farmaci_lista_56, farmaci_lista_antibiotici, farmaci_stampa_icd9, urgenza, marca_sra_s, marca_sra_r, marca_sra, marca_urg_b, marca_urg_d, marca_urg_p, marca_urg_u, catalog, numero_nota, numero_sedute, motivazioneSostituibile, posologia, dpp_dopo2, dpp_dopo3);
    }


    // Nodes below the prescription list entry whose id attribute matches, in document order;
    // a negative grandChildName stops at the child step.
    private static List<XPathNavigator> CollectPrescriptionNodes(XmlQueryRuntime runtime, XPathNavigator root, int arrayName, int itemName, string idPrescrizione, int childName, int grandChildName) {
      List<XPathNavigator> nodes = new List<XPathNavigator>();
      ElementContentIterator iterLista = new ElementContentIterator();
      // Cloned from root on first use, so the walk can move to the document root without moving
      // the caller's navigator.
      XPathNavigator copyRoot = null;
      ElementContentIterator iterArray = new ElementContentIterator();
      ElementContentIterator iterItem = new ElementContentIterator();
      XPathNavigator copyItem = null;
      ElementContentIterator iterChild = new ElementContentIterator();
      ElementContentIterator iterGrandChild = new ElementContentIterator();
      copyRoot = SyncToNavigator(copyRoot, root);
      copyRoot.MoveToRoot();
      // The walk always starts from the elements named 5 under the document root. Root only
      // chooses the document, not the starting point.
      iterLista.Create(copyRoot, runtime.GetAtomizedName(5), runtime.GetAtomizedName(1));
      while (iterLista.MoveNext()) {
        iterArray.Create(iterLista.Current, runtime.GetAtomizedName(arrayName), runtime.GetAtomizedName(1));
        while (iterArray.MoveNext()) {
          iterItem.Create(iterArray.Current, runtime.GetAtomizedName(itemName), runtime.GetAtomizedName(1));
          while (iterItem.MoveNext()) {
            // The copy is moved onto the attribute so that iterItem.Current stays on the item
            // element.
            copyItem = SyncToNavigator(copyItem, iterItem.Current);
            // Items that lack the attribute, or whose value differs, are skipped. The comparison
            // is exact and ordinal, so "7" and "07" do not match.
            if (!copyItem.MoveToAttribute(runtime.GetAtomizedName(61), runtime.GetAtomizedName(1)) || !string.Equals(copyItem.Value, idPrescrizione)) {
              continue;
            }
            // iterItem.Current is used rather than copyItem, because copyItem now sits on the
            // attribute.
            iterChild.Create(iterItem.Current, runtime.GetAtomizedName(childName), runtime.GetAtomizedName(1));
            while (iterChild.MoveNext()) {
              if (grandChildName < 0) {
                // Cloned because the iterator moves its Current navigator on each MoveNext, and
                // stored references would otherwise drift.
                nodes.Add(iterChild.Current.Clone());
                continue;
              }
              // Re-created for each child, so grandchildren are searched only within that child.
              iterGrandChild.Create(iterChild.Current, runtime.GetAtomizedName(grandChildName), runtime.GetAtomizedName(1));
              while (iterGrandChild.MoveNext()) {
                nodes.Add(iterGrandChild.Current.Clone());
              }
            }
          }
        }
      }
      // Returns an empty list when no item has the id or none has the named descendants. Callers
      // then fall back to "".
      return nodes;
    }


    // Value of the first node, in document order, of the union of both node sequences.
    private static string FirstUnionValue(XmlQueryRuntime runtime, List<XPathNavigator> leftNodes, List<XPathNavigator> rightNodes) {
      // UnionIterator takes nodes one at a time from each side and yields the union in document
      // order, without duplicates.
      UnionIterator union = new UnionIterator();
      union.Create(runtime);
      int leftIndex = 0;
      int rightIndex = 0;
      // The first call is given the first left node, or null when the left list is empty.
      XPathNavigator nextNode = leftIndex < leftNodes.Count ? leftNodes[leftIndex++] : null;
      while (true) {
        switch (union.MoveNext(nextNode)) {
          case SetIteratorResult.NeedLeftNode:
            // Passing null tells the union that the left side is finished.
            nextNode = leftIndex < leftNodes.Count ? leftNodes[leftIndex++] : null;
            break;
          case SetIteratorResult.InitRightIterator:
          // The right side is fed the same way, and null ends it.
          case SetIteratorResult.NeedRightNode:
            nextNode = rightIndex < rightNodes.Count ? rightNodes[rightIndex++] : null;
            break;
          case SetIteratorResult.NoMoreNodes:
            // Both lists empty, or all nodes used up without a result, gives an empty string.
            return "";
          default:
            // The first node the union yields is the earliest in the document. For example, if a
            // right-list node comes before a left-list node, the right node's value is returned,
            // and the loop stops there.
            return union.Current.Value;
        }
      }
    }

    // navigatorThis moved to navigatorThat, or a copy of navigatorThat where navigatorThis is null or can't move there.
    private static XPathNavigator SyncToNavigator(XPathNavigator navigatorThis, XPathNavigator navigatorThat) {
      // MoveTo fails when the two navigators cannot be positioned together, for example on
      // different documents. A fresh clone is then returned.
      if (navigatorThis == null || !navigatorThis.MoveTo(navigatorThat)) {
        return navigatorThat.Clone();
      }
      // Reusing the existing navigator avoids a clone on every item during the walks.
      return navigatorThis;
    }
}
