/*
 * Builds the two Portuguese caption packs from a single table, where each caption is added once
 * with either a shared text or a ternary that picks the Brazilian or the European wording. The two
 * public methods differ only in the flag they pass, and each call makes a fresh LanguagePack whose
 * Items list is filled by Add in the order written. Captions are later found by
 * LanguagePack.GetItem, which scans Items for the first entry whose group and key both match, so
 * the order of the Add calls would matter only if a group/key pair were added twice. A pair not
 * listed here is looked up in LanguageManager.default_langpack, unless the pack is that same
 * object.
 */
namespace LanguageCtrl
{
    /// <summary>
    /// The Portuguese packs: Brazilian ("br") and European ("pt"), the captions of the default pack.
    /// </summary>
    public static class Portuguese
    {
        public static LanguagePack CreatePortugueseBraLanguagePack()
        {
            return CreatePortugueseLanguagePack(true);
        }

        public static LanguagePack CreatePortuguesePorLanguagePack()
        {
            return CreatePortugueseLanguagePack(false);
        }

        /// <summary>
        /// The Brazilian pack when br is true, else the European one: they differ in some words.
        /// </summary>
        private static LanguagePack CreatePortugueseLanguagePack(bool br)
        {
            // Items starts as an empty list from its field initializer, so every Add below appends
            // an entry and none replaces another.
            LanguagePack lp = new LanguagePack();
            // Code and Name are the only pack fields that depend on br; everything else that
            // differs is chosen caption by caption below.
            lp.Code = br ? "br" : "pt";
            lp.Name = br ? "Português (Brasil)" : "Português (Portugal)";

            // Main menu
            lp.Add("01", "01", br ? "Arquivo" : "Ficheiro");
            // A caption with no ternary has the same text in both variants, as here; only the
            // wordings that differ between Brazil and Portugal carry a br choice.
            lp.Add("01", "0101", "Carregar configuração...");
            // Example: in the European pack GetItem("01", "0102") scans Items, finds this entry
            // third and returns the LabelItem whose Label is "Guardar configuração..."; the
            // Brazilian pack returns "Salvar configuração..." for the same pair.
            lp.Add("01", "0102", br ? "Salvar configuração..." : "Guardar configuração...");
            lp.Add("01", "0103", br ? "Mais arquivos de configuração..." : "Mais ficheiros de configuração...");
            lp.Add("01", "0104", "Opções...");
            lp.Add("01", "0105", "Sair");
            // Keys grow by two digits per menu level: "02" is the Memórias menu and "0201" to
            // "0203" are its items, while "030201" is an item of the submenu "0302".
            lp.Add("01", "02", "Memórias");
            lp.Add("01", "0201", "Copiar memória");
            lp.Add("01", "0202", br ? "Redefinir memória atual" : "Repor memória atual");
            lp.Add("01", "0203", br ? "Carregar memória de arquivo" : "Carregar memória de ficheiro");
            lp.Add("01", "03", br ? "Configurações" : "Definições");
            lp.Add("01", "0301", "Assistente de configuração...");
            lp.Add("01", "0302", "Bass boost");
            // The Off/On pair is repeated under "0303" with its own keys, so each submenu's
            // captions are separate entries that can be changed independently.
            lp.Add("01", "030201", "Desativado");
            lp.Add("01", "030202", "Ativado");
            lp.Add("01", "0303", "Desequalizador");
            lp.Add("01", "030301", "Desativado");
            lp.Add("01", "030302", "Ativado");
            lp.Add("01", "030303", br ? "Redefinir" : "Repor");
            lp.Add("01", "0304", "Modo");
            lp.Add("01", "030401", "Padrão");
            lp.Add("01", "030402", "Especialista");
            lp.Add("01", "0305", "Configuração de entradas...");
            lp.Add("01", "0306", "Opções do dispositivo...");
            lp.Add("01", "04", "Dispositivo");
            lp.Add("01", "0401", "Sincronizar");
            lp.Add("01", "040101", "Ler do dispositivo");
            lp.Add("01", "040102", br ? "Gravar no dispositivo" : "Escrever no dispositivo");
            lp.Add("01", "0402", "Finalizar");
            lp.Add("01", "0403", "Atualização de firmware...");
            lp.Add("01", "0404", br ? "Restaurar padrões de fábrica" : "Repor predefinições de fábrica");
            lp.Add("01", "05", "Ajuda");
            lp.Add("01", "0501", "Ajuda");
            lp.Add("01", "0502", "Tutoriais");
            lp.Add("01", "0503", "Manual");
            lp.Add("01", "0504", "Diagnóstico");
            lp.Add("01", "0505", "Verificar atualizações");
            lp.Add("01", "0506", "Verificar atualizações ao iniciar");
            lp.Add("01", "0507", br ? "Registrar produto" : "Registar produto");
            lp.Add("01", "0508", br ? "Sobre" : "Acerca de");

            // Status bar
            lp.Add("01", "0701", "Bass boost");
            lp.Add("01", "0702", "Desequalizador");
            lp.Add("01", "0703", "Modo:");
            lp.Add("01", "070301", "Padrão");
            lp.Add("01", "070302", "Especialista");

            // Levels panel: rows, sources, memories
            lp.Add("02", "0101", "Solo");
            lp.Add("02", "0102", "Mudo");
            lp.Add("02", "0103", "Link");
            lp.Add("02", "0104", "Vol");
            lp.Add("02", "0105", "Sub");
            lp.Add("02", "0201", "Master");
            lp.Add("02", "0202", "Opt 1");
            lp.Add("02", "0203", "Opt 2");
            lp.Add("02", "0204", "Aux");
            // The memories are labelled by single letters, identical in both variants.
            lp.Add("02", "0301", "A");
            lp.Add("02", "0302", "B");
            lp.Add("02", "0303", "C");
            lp.Add("02", "0304", "D");

            // Levels panel display: unit status and the labels the values are appended to
            lp.Add("02", "0401", br ? "Conectado" : "Ligado");
            lp.Add("02", "0402", "Modo bootloader");
            lp.Add("02", "0403", br ? "Desconectado" : "Desligado");
            lp.Add("02", "0404", "Modo desconhecido");
            lp.Add("02", "0501", "welnoRix");
            lp.Add("02", "0601", "Processador de som");
            // The trailing space in "FW: " and in the labels below is part of the Label and
            // separates it from the value appended after it.
            lp.Add("02", "0701", "FW: ");
            lp.Add("02", "0801", "DRC: ");
            lp.Add("02", "0901", "S/N: ");
            lp.Add("02", "1001", "Boot: ");

            // Channel names: 10YY bandwidth, 11XX front code
            lp.Add("03", "0001", br ? "Não usado" : "Não utilizado");
            lp.Add("03", "0004", "Não atribuído");
            lp.Add("03", "1001", "médio");
            lp.Add("03", "1002", "médio-agudo");
            lp.Add("03", "1003", "tweeter");
            lp.Add("03", "1004", "woofer");
            lp.Add("03", "1128", "Dianteiro esquerdo");
            lp.Add("03", "1130", "Dianteiro direito");
            lp.Add("03", "1148", "Traseiro esquerdo");
            lp.Add("03", "1150", "Traseiro direito");
            lp.Add("03", "1160", "Central");
            lp.Add("03", "1180", "Subwoofer");
            lp.Add("03", "1188", "Subwoofer esquerdo");
            lp.Add("03", "1190", "Subwoofer direito");
            lp.Add("03", "11FF", "Nenhum");

            // Wizard: buttons and page texts
            lp.Add("06", "0101", "Concluir");
            lp.Add("06", "0102", "Cancelar");
            lp.Add("06", "0103", "Avançar >");
            lp.Add("06", "0104", "< Voltar");
            lp.Add("06", "0202", "As entradas do dispositivo e o sinal que cada uma recebe.");
            lp.Add("06", "020201", br ? "Escolha o sinal que cada entrada do dispositivo recebe do rádio." : "Escolha o sinal que cada entrada do dispositivo recebe do autorrádio.");
            lp.Add("06", "02020201", "Pre-out do subwoofer");
            lp.Add("06", "02020202", br ? "Em paralelo com os alto-falantes" : "Em paralelo com os altifalantes");
            lp.Add("06", "02020203", "Subwoofer estéreo");
            lp.Add("06", "020301", br ? "Reproduza a faixa de teste no rádio no volume máximo sem distorção e depois clique em Avançar." : "Reproduza a faixa de teste no autorrádio no volume máximo sem distorção e depois clique em Avançar.");
            lp.Add("06", "020601", br ? "Escolha o alto-falante conectado a cada saída do dispositivo." : "Escolha o altifalante ligado a cada saída do dispositivo.");
            lp.Add("06", "020602", "Em ponte");
            // The speaker checks "020611" to "020615" all keep a br/pt split, since "alto-falante"
            // and "altifalante" differ in every one of them.
            lp.Add("06", "020611", br ? "Escolha pelo menos um alto-falante." : "Escolha pelo menos um altifalante.");
            lp.Add("06", "020612", br ? "Um alto-falante foi escolhido duas vezes." : "Um altifalante foi escolhido duas vezes.");
            lp.Add("06", "020613", br ? "Um alto-falante esquerdo ou direito não tem o seu par do outro lado (ambos devem estar em ponte da mesma forma)." : "Um altifalante esquerdo ou direito não tem o seu par do outro lado (ambos devem estar em ponte da mesma forma).");
            lp.Add("06", "020614", br ? "Saídas do amplificador insuficientes: um alto-falante em ponte ocupa um par (1+2, 3+4, 5+6, 7+8)." : "Saídas do amplificador insuficientes: um altifalante em ponte ocupa um par (1+2, 3+4, 5+6, 7+8).");
            lp.Add("06", "020615", br ? "Dois alto-falantes estão conectados à mesma saída." : "Dois altifalantes estão ligados à mesma saída.");
            lp.Add("06", "020701", br ? "Escolha a saída do amplificador a que cada alto-falante está conectado. Um alto-falante em ponte ocupa duas saídas." : "Escolha a saída do amplificador a que cada altifalante está ligado. Um altifalante em ponte ocupa duas saídas.");

            // Dialogs: firmware update progress, options, input configuration, bass boost
            lp.Add("07", "0201", br ? "Gravando o firmware na memória..." : "A gravar o firmware na memória...");
            lp.Add("07", "0202", br ? "Programando o dispositivo..." : "A programar o dispositivo...");
            lp.Add("07", "0203", br ? "Reiniciando o dispositivo..." : "A reiniciar o dispositivo...");
            lp.Add("07", "020202", "Composição do subwoofer");
            lp.Add("07", "04", "Opções");
            lp.Add("07", "0401", "Idioma:");
            lp.Add("07", "0402", br ? "Baixar pacote de idioma" : "Transferir pacote de idioma");
            lp.Add("07", "070101", br ? "Ligar pelo sinal dos alto-falantes (ART)" : "Ligar pelo sinal dos altifalantes (ART)");
            lp.Add("07", "070102", "Atraso ao ligar:");
            lp.Add("07", "070103", "Atraso ao desligar:");
            lp.Add("07", "070104", "Selecionar a entrada master automaticamente");
            lp.Add("07", "070105", "Nível da seleção master:");
            lp.Add("07", "070106", "Atraso de retorno da seleção master:");
            lp.Add("07", "070107", "Memória preferida de cada entrada");
            lp.Add("07", "0801", "Bass boost");
            lp.Add("07", "080101", "Subwoofers");
            lp.Add("07", "080102", "Woofers");
            lp.Add("07", "0802", "Estado do limitador");

            // Message boxes: titles (two digits) and texts
            lp.Add("08", "01", "Atualização concluída");
            lp.Add("08", "0101", "O firmware foi atualizado. Desligue e ligue novamente o dispositivo e reinicie o programa.");
            lp.Add("08", "0102", "O firmware foi atualizado e o dispositivo reiniciado. Reinicie o programa.");
            lp.Add("08", "02", "Atenção");
            lp.Add("08", "0201", "O atraso dos canais selecionados não pode ser mais reduzido.");
            lp.Add("08", "0202", "O atraso dos canais selecionados não pode ser mais aumentado.");
            lp.Add("08", "0203", br ? "A posição de escuta mudou. Redefinir os atrasos para a nova posição?" : "A posição de escuta mudou. Repor os atrasos para a nova posição?");
            lp.Add("08", "0204", br ? "O modo padrão redefine o crossover de cada saída em todas as memórias. Continuar?" : "O modo padrão repõe o crossover de cada saída em todas as memórias. Continuar?");
            lp.Add("08", "0205", "A configuração atual será gravada permanentemente no dispositivo. Continuar?");
            lp.Add("08", "0206", br ? "Todas as configurações do dispositivo voltarão aos padrões de fábrica. Continuar?" : "Todas as definições do dispositivo voltarão às predefinições de fábrica. Continuar?");
            lp.Add("08", "0207", br ? "A configuração difere da armazenada no dispositivo. Sair mesmo assim?" : "A configuração difere da guardada no dispositivo. Sair mesmo assim?");
            lp.Add("08", "0208", br ? "Não é possível ler o arquivo." : "Não é possível ler o ficheiro.");
            lp.Add("08", "0209", br ? "Todas as configurações da memória atual serão redefinidas. Continuar?" : "Todas as definições da memória atual serão repostas. Continuar?");
            lp.Add("08", "0214", "O firmware do dispositivo é mais antigo do que este programa exige. O programa será fechado.");
            lp.Add("08", "0215", br ? "O arquivo foi salvo para outra disposição de alto-falantes: sua memória não pode ser carregada." : "O ficheiro foi guardado para outra disposição de altifalantes: a sua memória não pode ser carregada.");
            lp.Add("08", "03", "Erro");
            lp.Add("08", "0301", "A atualização do firmware falhou.");
            lp.Add("08", "0302", br ? "Não é possível abrir o arquivo de firmware." : "Não é possível abrir o ficheiro de firmware.");
            lp.Add("08", "0303", "Não foi possível gravar a configuração no dispositivo.");
            lp.Add("08", "0304", br ? "A restauração dos padrões de fábrica falhou." : "A reposição das predefinições de fábrica falhou.");
            lp.Add("08", "0307", "A comunicação com o dispositivo falhou.");
            lp.Add("08", "0309", br ? "Não é possível mostrar as configurações do dispositivo." : "Não é possível mostrar as definições do dispositivo.");
            lp.Add("08", "05", br ? "Dispositivo conectado" : "Dispositivo ligado");
            // Here the two variants differ in sentence order and not only in single words, so the
            // whole text is chosen by br.
            lp.Add("08", "0501", br ? "Um dispositivo foi conectado. Ler a configuração dele ou gravar nele a configuração exibida?" : "Foi ligado um dispositivo. Ler a sua configuração ou escrever nele a configuração apresentada?");
            lp.Add("08", "06", "Diagnóstico");
            lp.Add("08", "0601", br ? "O arquivo de diagnóstico foi salvo na área de trabalho." : "O ficheiro de diagnóstico foi guardado no ambiente de trabalho.");
            lp.Add("08", "07", br ? "Erro de conexão" : "Erro de ligação");
            lp.Add("08", "0701", br ? "Não é possível acessar o site. Verifique a conexão com a Internet." : "Não é possível aceder ao site. Verifique a ligação à Internet.");
            lp.Add("08", "08", "Verificar atualizações");
            lp.Add("08", "0801", "Nenhuma atualização disponível.");

            // Status bar busy texts
            lp.Add("08", "1001", "Pronto");
            lp.Add("08", "1002", "Aguarde...");
            lp.Add("08", "1003", br ? "Carregando arquivo..." : "A carregar ficheiro...");
            lp.Add("08", "1004", br ? "Salvando arquivo..." : "A guardar ficheiro...");
            lp.Add("08", "1005", "Assistente de configuração...");
            lp.Add("08", "1006", br ? "Atualizando o firmware..." : "A atualizar o firmware...");
            lp.Add("08", "1007", br ? "Restaurando os padrões de fábrica..." : "A repor as predefinições de fábrica...");
            lp.Add("08", "1010", br ? "Gravando a configuração no dispositivo..." : "A gravar a configuração no dispositivo...");

            // Buttons
            lp.Add("99", "9901", "Fechar");
            lp.Add("99", "9902", "Sim");
            lp.Add("99", "9903", "Não");
            lp.Add("99", "9904", "OK");
            lp.Add("99", "9905", "Cancelar");
            lp.Add("99", "9906", br ? "Salvar" : "Guardar");
            lp.Add("99", "9907", "Ler");
            lp.Add("99", "9908", br ? "Gravar" : "Escrever");

            // Equalizer panel
            lp.Add("09", "0901", "Bypass");
            lp.Add("09", "0902", "Link E/D");

            // Crossover and delay panel
            lp.Add("05", "0501", "Crossover");
            // The filter names differ by variant: "baixas", "altas" and "faixa" in Brazil,
            // "baixo", "alto" and "banda" in Portugal.
            lp.Add("05", "0502", br ? "Faixa completa" : "Gama completa");
            lp.Add("05", "0503", br ? "Passa-baixas" : "Passa-baixo");
            lp.Add("05", "0504", br ? "Passa-altas" : "Passa-alto");
            lp.Add("05", "0505", br ? "Passa-faixa" : "Passa-banda");
            lp.Add("05", "0506", "Fase");
            lp.Add("05", "0507", "Atraso");
            lp.Add("05", "0508", "Distância");
            lp.Add("05", "0509", "Atraso relativo");
            lp.Add("05", "0510", "Atraso fino");

            // Every call returns a new object. GetItem tells the default pack by reference, since
            // LanguagePack has no equality operator of its own, so a pack built here counts as the
            // default only if it is the very object stored in LanguageManager.default_langpack.
            return lp;
        }
    }
}
