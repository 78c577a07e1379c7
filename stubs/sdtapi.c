/* Stand-in for the ID card reader and its vendor library (sdtapi.dll), which can't be had here.
   The card on the reader is the file named by SDTAPI_CARD: 0xC0 bytes of GB2312 text in the
   layout that ReadCardId slices, then the photo (at most 1024 bytes). */
#include <stdio.h>
#include <stdlib.h>

static FILE *open_card(void)
{
    const char *path = getenv("SDTAPI_CARD");
    return path ? fopen(path, "rb") : NULL;
}

static int card_answer(int found, int missing)
{
    FILE *card = open_card();
    if (!card)
    {
        return missing;
    }
    fclose(card);
    return found;
}

int SDT_StartFindIDCard(int iPort, unsigned char *pucManaInfo, int iIfOpen)
{
    return card_answer(0x9F, 0x80);
}

int SDT_SelectIDCard(int iPort, unsigned char *pucManaMsg, int iIfOpen)
{
    return card_answer(0x90, 0x81);
}

int SDT_ReadBaseMsg(int iPort, unsigned char *pucCHMsg, unsigned int *puiCHMsgLen,
                    unsigned char *pucPHMsg, unsigned int *puiPHMsgLen, int iIfOpen)
{
    FILE *card = open_card();
    if (!card)
    {
        return 0x41;
    }
    size_t text = fread(pucCHMsg, 1, 0xC0, card);
    size_t photo = fread(pucPHMsg, 1, 1024, card);
    fclose(card);
    if (text < 0xC0)
    {
        return 0x41;
    }
    *puiCHMsgLen = (unsigned int)text;
    *puiPHMsgLen = (unsigned int)photo;
    return 0x90;
}
