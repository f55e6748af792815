/*
 * Places tiles into column panels. The i-th list of tile providers fills the i-th column
 * container, and every tile from every provider in that list is built there in order. Containers
 * that are not TileContainerBase are ignored entirely, and tiles that are not VMTileBase are
 * skipped one by one.
 */
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.View.Tiles;
using System.Collections.Generic;
using Windows.UI.Xaml.Controls;

namespace Obrefen.Printers.Extensions.MetroDCA.View
{
    class VMContainerPresentationBuilder : IContainerPresentationBuilder
    {
        public VMContainerPresentationBuilder()
        {
        }

        public void BuildPresentation(IContainerPresentation containerPresentation,
            List<List<ITileProvider>> tileProvidersByColumn)
        {
            var tileContainerPresentation = containerPresentation as TileContainerBase;

            if (tileContainerPresentation != null)
            {
                // need to iterate through the tile list from the container provider
                // and build the approriate presentation for it using the tile's panel
                List<Panel> tileContainers = tileContainerPresentation.GetColumnContainers();

                // Column index into tileContainers. It advances once per provider list, after all
                // of that list's providers, so tileContainers needs at least as many entries as
                // there are lists.
                int i = 0;

                foreach (var providersInColumn in tileProvidersByColumn)
                {
                    foreach (var provider in providersInColumn)
                    {
                        var tiles = provider.GetTiles();

                        foreach (var tile in tiles)
                        {
                            var vmTile = tile as VMTileBase;

                            if (vmTile != null)
                            {
                                vmTile.BuildPresentation(tileContainers[i]);
                            }
                        }
                    }
                    i++;
                }
            }
        }
    }
}
